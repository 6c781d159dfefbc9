/*
 * After a delay, puts this object back under a given parent, restores the local position recorded
 * in Start, and clears any particles.
 */
using System.Collections;
using UnityEngine;

public class ReattachToParent : MonoBehaviour 
{
    private Vector3 localPos;

	void Start() 
    {
        this.localPos = this.transform.localPosition;
	}

    public void Reattach(Transform parent, float sleepTime)
    {
        // Inactive objects cannot start coroutines, so the call is ignored.
        if (!gameObject.active)
        {
            return;
        }
        StartCoroutine(this.ReattachInternal(parent, sleepTime));
    }

    private IEnumerator ReattachInternal(Transform parent, float sleepTime)
    {
        yield return new WaitForSeconds(sleepTime);

        transform.parent = parent;
        // The position recorded in Start is restored after reparenting, so the offset is relative
        // to the new parent.
        transform.localPosition = this.localPos;

        if (particleEmitter != null)
        {
            particleEmitter.ClearParticles();
        }
    }
}
