/*
 * Hides this object's mesh renderer as soon as it wakes.
 */
using UnityEngine;

public class hideMesh : MonoBehaviour 
{
	void Awake()
	{
		this.GetComponent<MeshRenderer>().enabled = false;	
	}
}
