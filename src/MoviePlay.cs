/*
 * Plays the intro movie held in this object's material, then moves on to the MainMenu scene once
 * playback ends. Start clears the per-run version-check flag, records the start time and launches
 * a coroutine that plays the movie texture. Update watches that texture and starts loading the
 * next scene the first time it is no longer playing. A click stops the movie early, which Update
 * then treats as the end of playback.
 */
using System.Collections;
using UnityEngine;
using BattleGroup.Helpers;

public class MoviePlay : MonoBehaviour
{
    public GameObject LoadingText;
    public GameObject Fade;
    public GameObject Logo;
    public MainMenuMusic MainMenuMusic;

    void Start()
    {
        PlayerPrefHelper.VersionCheckedThisPlay = false;
        StartCoroutine(StartMoviePC());
        startTime = Time.time;
    }

    IEnumerator StartMoviePC()
    {
        // For this 0.1 s delay movieTexture stays null, so Update returns early until the
        // coroutine has assigned it.
        yield return new WaitForSeconds(0.1f);
        renderer.material.color = Color.white;
        movieTexture = (MovieTexture) renderer.material.mainTexture;
        movieTexture.Play();
    }

    private float startTime;
    private MovieTexture movieTexture;

    private bool loaded;

    private void Update()
    {
        if (movieTexture == null)
            return;

        // The loaded flag makes LoadGame run only once, even though isPlaying stays false on every
        // later frame.
        if (movieTexture.isPlaying || loaded)
            return;

        loaded = true;
        LoadGame();
    }

    private void OnClick(OnClickInfo info)
    {
        // Clicks in the first six seconds after Start are ignored; a later click stops the movie,
        // and the next Update calls LoadGame.
        if (Time.time - startTime < 6.0f)
            return;

        movieTexture.Stop();
    }
    private AsyncOperation levelLoading;

    private void PreloadGame()
    {
        levelLoading = Application.LoadLevelAsync("MainMenu");
    }

    private void LoadGame()
    {
        PlayerPrefHelper.LevelName = "Level1";

        // The movie is hidden and the loading text is shown for as long as it takes to switch to
        // the MainMenu scene.
        renderer.enabled = false;
        LoadingText.renderer.enabled = true;

        StartCoroutine(CheckLevelLoaded());
    }

    private IEnumerator DoFadeThenLoadGame()
    {
        Fade.animation.Play();
        MainMenuMusic.Play();

        while (Fade.animation.isPlaying)
        {
            yield return new WaitForEndOfFrame();
        }
        Debug.Log("check level load");
        StartCoroutine(CheckLevelLoaded());
    }

    private IEnumerator CheckLevelLoaded()
    {
        yield return levelLoading;
        Application.LoadLevel("MainMenu");
    }
}
