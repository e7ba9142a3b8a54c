/*
 * Keeps a reference to the AI handler of the vehicle it sits on.
 */
using UnityEngine;

public class AICrashHandler : MonoBehaviour
{
    public AIHandler SelfAIHandler;

    void OnCollisionEnter(Collision Obj)
    {
    }
}
