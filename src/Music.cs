/*
 * UpdateKeys starts or stops the attached AudioSource when the M key is pressed; the empty Update
 * does not call it.
 */
using UnityEngine;

public class Music : MonoBehaviour
{
    private void Update()
    {
    }

    private void UpdateKeys()
    {
        if (Input.GetKeyDown(KeyCode.M))
        {
            if (this.audio.isPlaying)
            {
                this.audio.Stop();
            }
            else
            {
                this.audio.Play();
            }
        }
    }
}
