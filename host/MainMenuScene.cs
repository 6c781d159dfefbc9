// The "MainMenu" scene: the licence (demo image, Buy Now, the key screen), settings with the credits, the
// level buttons, rating buttons and the update dialog. One world unit is a screen pixel, (0,0) the middle.
using UnityEngine;

public static partial class Scenes
{
    /// <summary>
    /// Builds the menu scene. The camera comes first. Every panel (key screen, settings, update
    /// dialog) is filled with its children before it is deactivated, so SetActiveRecursively
    /// reaches them.
    /// </summary>
    private static void MainMenu()
    {
        MenuCameraObj();
        Obj("SaveGameManager").AddComponent<SaveGameManager>();
        CDKeyChecker checker = Obj("CDKeyChecker").AddComponent<CDKeyChecker>();
        // The demo image sits at the top, y 200, and starts hidden.
        checker.DemoImage = MenuQuad("DemoImage", null, 0, 200, 0);
        checker.DemoImage.renderer.enabled = false;
        // Tagged "Loading" and hidden, like the loading object in the battle scene.
        GameObject loading = MenuText("Loading", null, 0, -250, -90, "Loading...");
        loading.tag = "Loading";
        loading.renderer.enabled = false;

        // The key screen takes the clicks behind it (LetterBox).
        CDKeyScreen keyScreen = MenuBox("CDKeyScreen", null, 0, 0, -50, 960, 640).AddComponent<CDKeyScreen>();
        keyScreen.gameObject.AddComponent<LetterBox>();
        keyScreen.KeyChecker = checker;
        // The key text starts empty.
        keyScreen.KeyText = MenuText("Key", keyScreen.gameObject, 0, 0, -10, "").GetComponent<TextMesh>();
        MenuBox("CDKeyBuyNow", keyScreen.gameObject, -100, -100, -10, 120, 40).AddComponent<CDKeyBuyNow>();
        // The close box, like the Buy Now box beside it, sits at y -100, 100 either side of the
        // middle. Close gets the screen back through its screen field.
        MenuBox("CDKeyClose", keyScreen.gameObject, 100, -100, -10, 120, 40).AddComponent<CDKeyClose>().screen = keyScreen;
        keyScreen.gameObject.SetActiveRecursively(false);

        // The top-left box keeps itself as BuyNowButton, and both it and the Buy Now and Facebook
        // materials reach the key checker and key screen.
        GameCenterButton buyNow = MenuBox("BuyNow", null, -380, 260, 0, 120, 60).AddComponent<GameCenterButton>();
        buyNow.GameCenterButtonType = GameCenterButtonType.Leaderboard;
        buyNow.keyChecker = checker;
        buyNow.CDKeyScreen = keyScreen;
        buyNow.BuyNowButton = buyNow.gameObject;
        buyNow.BuyNowMaterial = new Material("BuyNow");
        buyNow.BuyNowOverMaterial = new Material("BuyNowOver");
        buyNow.FacebookMaterial = new Material("Facebook");
        buyNow.FacebookOverMaterial = new Material("FacebookOver");
        keyScreen.BuyNowButton = buyNow;
        // The bottom-left Buy Now box also opens the key screen.
        MenuBox("BuyNowButton", null, -380, -260, 0, 120, 60).AddComponent<BuyNowButton>().cdkeyScreen = keyScreen;

        // Settings: the resolution screen with the credits; a click on its overlay leaves it. The button's
        // pressed image shows 327 to its right.
        ResolutionSelect settings = MenuQuad("ResolutionSelect", null, 0, 0, -40).AddComponent<ResolutionSelect>();
        // The overlay covers the full 960 by 640 view.
        MenuBox("HelpOverlay", settings.gameObject, 0, 0, -1, 960, 640).AddComponent<HelpOverlay>();
        settings.Credits = Obj("Credits", settings.gameObject, 0, 0, -2).AddComponent<CreditsMovement>();
        settings.Credits.Speed = 60;
        MenuText("Credits1", settings.Credits.gameObject, 0, 0, 0, "Credits");
        MenuText("Credits2", settings.Credits.gameObject, 0, -40, 0, "Thanks for playing");
        settings.gameObject.SetActiveRecursively(false);
        GameCenterButton settingsButton = MenuBox("Settings", null, 100, 260, 0, 120, 60).AddComponent<GameCenterButton>();
        settingsButton.GameCenterButtonType = GameCenterButtonType.Achievements;
        settingsButton.child = MenuQuad("SettingsOver", settingsButton.gameObject, 0, 0, -1);
        settingsButton.child.renderer.enabled = false;
        settingsButton.SettingsOverMaterial = new Material("SettingsOver");
        settingsButton.ResolutionScreen = settings;

        // Level1 to Level4: Level2 disabled, Level4 freeplay.
        for (int i = 1; i <= 4; i++)
        {
            // The four level boxes sit at x -300, -150, 0 and 150, all at y 100.
            LevelButton level = MenuBox("Level" + i, null, -450 + 150 * i, 100, 0, 120, 60).AddComponent<LevelButton>();
            level.LevelName = "Level" + i;
            level.Disabled = i == 2;
            level.FreeplayButton = i == 4;
        }
        // These two boxes load ShipSelect and Intro respectively.
        MenuBox("LoadLevel", null, 0, -20, 0, 120, 60).AddComponent<LoadLevel>().LevelName = "ShipSelect";
        MenuBox("AudioLevelLoad", null, 150, -20, 0, 120, 60).AddComponent<AudioLevelLoad>().LevelName = "Intro";

        // All four rating buttons share these two materials.
        Material normal = new Material("RatingNormal"), selected = new Material("RatingSelected");
        foreach (RatingType type in new[] { RatingType.Fun, RatingType.Difficulty })
        {
            for (int i = 1; i <= 2; i++)
            {
                // Within a rating type the two buttons sit 100 apart. Consecutive type values are
                // 300 apart.
                RatingButton rating = MenuBox(type + "Rating" + i, null, 300 * (int)type - 300 + 100 * i, -120, 0, 80, 40).AddComponent<RatingButton>();
                // The tag, "FunRating" or "DifficultyRating", groups the two buttons of one type.
                rating.tag = type + "Rating";
                rating.Rating = i;
                rating.RatingType = type;
                rating.NormalMaterial = normal;
                rating.SelectedMaterial = selected;
                rating.renderer.material = normal;
            }
        }

        UpdateAvailableParent update = MenuQuad("UpdateAvailableParent", null, 0, 0, -70).AddComponent<UpdateAvailableParent>();
        MenuBox("Yes", update.gameObject, -100, -50, -1, 120, 40).AddComponent<UpdateYesButton>().parent = update;
        MenuBox("No", update.gameObject, 100, -50, -1, 120, 40).AddComponent<UpdateNoButton>().parent = update;
        // The update dialog starts hidden, and the checker holds a reference to it.
        update.gameObject.SetActiveRecursively(false);
        UpdateAvailableChecker updateChecker = Obj("UpdateAvailableChecker").AddComponent<UpdateAvailableChecker>();
        updateChecker.UpdateAvailableHelp = update;
        updateChecker.buildNumber = 3;
    }

    /// <summary>
    /// The orthographic camera tagged MainCamera (320 high above the middle: a world unit per screen
    /// pixel) with the mouse and touch input.
    /// </summary>
    private static void MenuCameraObj()
    {
        // The menu camera sits at z -100, compared with -1000 in the battle scene.
        GameObject cam = Obj("Main Camera", null, 0, 0, -100);
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>().orthographicSize = 320;
        cam.AddComponent<NewMouseMover>();
        cam.AddComponent<FingerManager>();
    }

    /// <summary>
    /// An object with a renderer and a blank material of its name.
    /// </summary>
    private static GameObject MenuQuad(string name, GameObject parent, float x, float y, float z)
    {
        GameObject go = Obj(name, parent, x, y, z);
        // Each object gets its own blank material named after the object.
        go.AddComponent<MeshRenderer>().material = new Material(name);
        return go;
    }

    private static GameObject MenuBox(string name, GameObject parent, float x, float y, float z, float width, float height)
    {
        GameObject go = MenuQuad(name, parent, x, y, z);
        // The collider size is set explicitly from width and height, because MenuQuad leaves the
        // scale at 1.
        go.AddComponent<BoxCollider>().size = new Vector3(width, height, 1);
        return go;
    }

    private static GameObject MenuText(string name, GameObject parent, float x, float y, float z, string text)
    {
        GameObject go = MenuQuad(name, parent, x, y, z);
        go.AddComponent<TextMesh>().text = text;
        return go;
    }
}
