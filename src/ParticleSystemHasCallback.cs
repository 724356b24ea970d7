/*
 * Logs a message each time Unity reports that the particle system on this object has stopped.
 */
using UnityEngine;

public class ParticleSystemHasCallback : MonoBehaviour
{
    public void OnParticleSystemStopped()
    {
        Debug.Log("粒子停止");
    }
}
