/*
 * Plays the animation of one light from an inspector-assigned list, chosen by index.
 */
using System.Collections.Generic;
using UnityEngine;

public class LandingLights : MonoBehaviour
{
    public List<GameObject> lights;

    public void PlayAnimation(int index)
    {
        // -1 means no light; any other out-of-range index throws.
        if (index == -1)
        {
            return;
        }

        this.lights[index].animation.Play();
    }
}
