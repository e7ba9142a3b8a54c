/*
 * Replays the particle system on the object named Explosion every 2 seconds. The object is looked
 * up once in Start.
 */
using UnityEngine;

public class ResetExplosion : MonoBehaviour
{
    ParticleSystem Explosion;
    float TimeElapsed = 0;

    void Start()
    {
        Explosion = GameObject.Find("Explosion").GetComponent<ParticleSystem>();
    }

    void PlayExplosion()
    {
        // Skipped when the explosion object has no ParticleSystem.
        if (Explosion != null)
            Explosion.Play();
    }

    void Update()
    {
        TimeElapsed += Time.deltaTime;

        // The timer restarts from 0, so at 60 fps each play comes about 2.02 s after the last.
        if (TimeElapsed > 2)
        {
            TimeElapsed = 0;
            PlayExplosion();
        }
    }
}
