/*
 * Plays radio chatter after missile launches. MissileFired starts a sequence with a 41-in-100
 * chance (Range gives 0 to 99, and only 0 to 40 pass) unless one is already running. Each sequence
 * plays two or three exchanges with random pauses. Each exchange is an effect, a phrase and a
 * closing effect from AudioHelper. StopRadioChatter cuts the current phrase, which also skips that
 * exchange's closing effect.
 */
using System.Collections;
using UnityEngine;

public class RadioChatter : MonoBehaviour {

    /// <summary>
    /// Held for the whole multi-exchange sequence, so overlapping launches do not start a second
    /// one.
    /// </summary>
    private bool chatterPlaying;
    private AudioSource currentPhrase;

    public void MissileFired()
    {
        if (chatterPlaying)
        {
            return;
        }

        var random = UnityEngine.Random.Range(0, 100);
        if (random > 40)
        {
            return;
        }

        StartCoroutine(this.PlayChatter());
    }

    private IEnumerator PlayChatter()
    {
        chatterPlaying = true;
        yield return StartCoroutine(PlaySingleChatter());
        var pauseTime = UnityEngine.Random.Range(0f, 0.5f);
        yield return new WaitForSeconds(pauseTime);
        yield return StartCoroutine(PlaySingleChatter());

        var random = UnityEngine.Random.Range(0, 100);
        // The third exchange uses the same 41-in-100 chance.
        if (random <= 40)
        {
            var pauseTime2 = UnityEngine.Random.Range(0f, 0.5f);
            yield return new WaitForSeconds(pauseTime2);
            yield return StartCoroutine(PlaySingleChatter());
        }

        chatterPlaying = false;
    }

    /// <summary>
    /// A missing effect or phrase ends only this exchange; the calling sequence carries on with the
    /// next one.
    /// </summary>
    private IEnumerator PlaySingleChatter()
    {
        var fx = AudioHelper.PlayRadioChatterFX();
        if (fx == null)
        {
            yield break;
        }

        yield return new WaitForSeconds(fx.clip.length);

        this.currentPhrase = AudioHelper.PlayRadioChatterPhrase();
        if (this.currentPhrase == null)
        {
            yield break;
        }

        yield return new WaitForSeconds(currentPhrase.clip.length);

        // Clip could have be stopped and then different currentPhrase
        if (this.currentPhrase == null)
        {
            yield break;
        }

        // Cleared before the closing effect, so StopRadioChatter has nothing to stop while it
        // plays.
        this.currentPhrase = null;

        var fx2 = AudioHelper.PlayRadioChatterFX();
        if (fx2 == null)
        {
            yield break;
        }

        yield return new WaitForSeconds(fx2.clip.length);
    }

    public void StopRadioChatter()
    {
        if (this.currentPhrase == null)
        {
            return;
        }

        this.currentPhrase.Stop();
        this.currentPhrase = null;
    }
}
