// The "Intro" scene: the movie (a click skips it after 6 seconds) and its loading text.
using UnityEngine;

public static partial class Scenes
{
    private static void Intro()
    {
        MenuCameraObj();
        GameObject movie = Obj("Movie");
        movie.AddComponent<MeshRenderer>().material = new Material("Movie") { mainTexture = new MovieTexture("Intro", 10f) };
        movie.AddComponent<BoxCollider>().size = new Vector3(960, 640, 1);
        MoviePlay play = movie.AddComponent<MoviePlay>();
        play.LoadingText = MenuText("LoadingText", null, 0, -250, 0, "Loading...");
        play.LoadingText.renderer.enabled = false;
    }
}
