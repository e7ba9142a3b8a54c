/*
 * Makes the label's number ease toward a score that rises by 100 on each hover.
 */
using UnityEngine;

public class lerpTest : MonoBehaviour 
{
	private UILabel label;
	private float score = 1;
	private float curVal = 1;
	
	void Awake () 
	{
		label = this.GetComponent<UILabel>();	
	}
	
	void OnHover()
	{
		score += 100;
	}
	
	void Update () 
	{
		// Each frame this covers a deltaTime share of the gap; for example, going from 1 toward
		// 101 at 0.02 s gives 3.
		curVal = curVal + (score - curVal) * Time.deltaTime;
		label.text = Mathf.RoundToInt(curVal).ToString();
	}
}
