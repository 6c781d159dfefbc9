/*
 * Each time the object is enabled, clears old particles and emits for a single frame, turning
 * emission off at the end of that frame.
 */
using System.Collections;
using UnityEngine;

public class SingleEmit : MonoBehaviour
{
    private void OnEnable()
    {
        this.particleEmitter.emit = true;
        this.particleEmitter.ClearParticles();

        StartCoroutine(Disable());
    }

    private IEnumerator Disable()
    {
        yield return new WaitForEndOfFrame();

        this.particleEmitter.emit = false;
    }
}
