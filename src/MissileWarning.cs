/*
 * Plays the object's default animation, then after that clip's length starts the animation named
 * by SecondAnimationName.
 */
using System.Collections;
using UnityEngine;

public class MissileWarning : MonoBehaviour 
{
    public string SecondAnimationName;
	void Start () 
    {
        StartCoroutine(PlaySecondAnimation());
	}

    private IEnumerator PlaySecondAnimation()
    {
        var playTime = animation.clip.length;
        yield return new WaitForSeconds(playTime);

        animation.Play(SecondAnimationName);
    }	
}
