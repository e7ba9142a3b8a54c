/*
 * When the player enters its trigger, this collectable reports itself to the traffic manager.
 */
using UnityEngine;

public class CollectableHandler : MonoBehaviour
{
    void OnTriggerEnter(Collider Obj)
    {
        if (Obj.gameObject.CompareTag("Player"))
        {
            TrafficManager.Instance.CollectableCollected(gameObject);
        }
    }
}
