/*
 * Extension methods let any GameObject call PoolingSystem's destroy, effect and sound functions on
 * itself, e.g. obj.DestroyAPS(), and pass the object straight through.
 */
using UnityEngine;

/// <summary>
/// MonoBehaviour extensions for PoolingSystem class
/// </summary>
public static class PoolingSystemExtensions {

    public static void DestroyAPS(this GameObject myobject)
    {
        PoolingSystem.DestroyAPS(myobject);
    }

    public static void PlayEffect(this GameObject particleEffect, int particlesAmount)
    {
        PoolingSystem.PlayEffect(particleEffect, particlesAmount);
    }

    public static void PlaySound(this GameObject soundSource)
    {
        PoolingSystem.PlaySound(soundSource);
    }
}
