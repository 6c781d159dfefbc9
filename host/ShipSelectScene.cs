// The "ShipSelect" scene: the menu camera, the primary and secondary rows of ship buttons (one per ship
// in Ships.json), the ship info screen, the start button with its help, the loading screen below and a
// button back to the menu.
using System;
using System.Collections.Generic;
using BattleGroupModel;
using UnityEngine;

public static partial class Scenes
{
    private static void ShipSelect()
    {
        // Creates an object that has a MeshRenderer and a material named after the object, so it
        // is drawn.
        Func<string, GameObject, float, float, float, GameObject> shown = (name, parent, x, y, z) =>
        {
            GameObject go = Obj(name, parent, x, y, z);
            go.AddComponent<MeshRenderer>().material = new Material(name);
            return go;
        };
        // Text objects are always placed at local z 0.
        Func<string, GameObject, float, float, string, TextMesh> text = (name, parent, x, y, s) =>
        {
            TextMesh t = shown(name, parent, x, y, 0).AddComponent<TextMesh>();
            t.text = s;
            return t;
        };
        // The collider is w by h with a depth of 1.
        Action<GameObject, float, float> collider = (go, w, h) => go.AddComponent<BoxCollider>().size = new Vector3(w, h, 1);

        GameObject cam = Obj("Main Camera", null, 0, 0, -10);
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>();
        cam.AddComponent<CameraSetup>();
        MainMenuCamera menuCamera = cam.AddComponent<MainMenuCamera>();
        // The camera gets 11 slots, but only 0 (this view) and 10 (1280 units down) are set; the
        // rest stay at Vector3 zero. The loading text at y -1230 sits 50 above that lower view's
        // centre, and the hint at -1330 sits 50 below it.
        menuCamera.Positions = new Vector3[11];
        menuCamera.Positions[0] = new Vector3(0, 0, -10);
        menuCamera.Positions[10] = new Vector3(0, -1280, -10);

        GameObject input = Obj("Input");
        input.AddComponent<NewMouseMover>();
        input.AddComponent<FingerManager>();
        Obj("SaveGameManager").AddComponent<SaveGameManager>();

        GameObject audio = Obj("MainMenuAudio");
        audio.AddComponent<AudioSource>();
        audio.AddComponent<MainMenuAudioHelper>().Clips = new[] { new AudioClip("ShipPrimarySelect", 0.5f), new AudioClip("ShipSecondarySelect", 0.5f),
            new AudioClip("ShipSelectOk", 0.5f), new AudioClip("Start", 1f), new AudioClip("LoadingText", 2f) };

        // The info screen: the ship's name and details, its OkButton and UnlockButton (hidden until shown).
        GameObject infoObj = Obj("ShipInfo", null, 0, -150, 0);
        // The info screen sits at y -150, so its buttons at local y -60 end up at world y -210.
        ShipInfo info = infoObj.AddComponent<ShipInfo>();
        info.NameText = text("Name", infoObj, 0, 60, "");
        info.DetailsText = text("Details", infoObj, 0, 20, "");
        foreach (string name in new[] { "OkButton", "UnlockButton" })
        {
            // OkButton goes on the left (x -120) and UnlockButton on the right (x 120).
            GameObject b = shown(name, infoObj, name == "OkButton" ? -120 : 120, -60, 0);
            collider(b, 200, 60);
            b.AddComponent<TextMesh>().text = "Unlock";
            ShipInfoButton button = b.AddComponent<ShipInfoButton>();
            if (name == "OkButton")
                info.OkButton = button;
            else
                info.UnlockButton = button;
        }
        // Only UnlockButton gets a Type here; OkButton keeps its default.
        info.UnlockButton.Type = ShipInfoOkButtonType.Unlock;
        // Deactivated after every child has been added, so the whole subtree starts hidden.
        infoObj.SetActiveRecursively(false);

        // The rows of ship buttons: primary above, secondary below.
        Material unselected = new Material("Unselected"), toBuy = new Material("ToBuy"), selected = new Material("Selected"),
            toBuyRed = new Material("ToBuyRed"), flash = new Material("Flash");
        TextAsset ships = (TextAsset)Resources.Load("Ships");
        // Each deserialized ship gets one button in each row, in file order.
        List<PlayerCraftData> data = Serializer.DeserializeString<List<PlayerCraftData>>(ships.text);
        foreach (bool primary in new[] { true, false })
        {
            // The primary row is at y 200 and the secondary row at y 60.
            GameObject row = Obj(primary ? "Primary" : "Secondary", null, 0, primary ? 200 : 60, 0);
            for (int i = 0; i < data.Count; i++)
            {
                // Buttons are 130 apart starting from x -390: i=0 gives -390, and i=6 gives 390.
                // Names repeat between the rows, but their parents differ.
                GameObject go = shown(data[i].PlayerCraftType.ToString(), row, -390 + 130 * i, 0, 0);
                collider(go, 120, 100);
                ShipSelectButton button = go.AddComponent<ShipSelectButton>();
                button.primary = primary;
                button.PlayerCraftType = data[i].PlayerCraftType;
                button.ShipInfoScreen = info;
                button.UnselectedMaterial = unselected;
                button.ToBuyMaterial = toBuy;
                button.SelectedMaterial = selected;
                button.ToBuyRedMaterial = toBuyRed;
                button.FlashMaterial = flash;
                // The flash child's looping animation doesn't play on its own, so it runs only
                // when started from code.
                button.flashImage = shown("Flash", go, 0, 0, 0);
                Animation animation = button.flashImage.AddComponent<Animation>();
                animation.playAutomatically = false;
                animation.AddClip(new AnimationClip("Flash", 1f) { wrapMode = WrapMode.Loop }, "Flash");
                // At z -1 the padlock is nearer the camera (z -10) than its button.
                shown("PadlockImage", go, 0, 0, -1);
                // A ship with no UnlockedBy reads "One ship only on this level"; otherwise it
                // reads "Win " plus that level plus " to unlock". The text's renderer starts
                // disabled.
                string reason = data[i].UnlockedBy == null ? "One ship only on this level" : "Win " + data[i].UnlockedBy + " to unlock";
                text("LockedReason", go, 0, -60, reason).renderer.enabled = false;
            }
        }

        // The start button (its first child shows when the fleet is ready), its help and the loading screen.
        GameObject startObj = Obj("StartButton", null, 380, -260, 0);
        collider(startObj, 160, 80);
        shown("Button", startObj, 0, 0, 0);
        StartButton start = startObj.AddComponent<StartButton>();
        // The help is a separate root object rather than a child of the start button. Its overlay,
        // at z -5 with a 960 by 640 collider, covers the view.
        start.ShipDetailHelp = Obj("ShipDetailHelp");
        GameObject help = shown("HelpOverlay", start.ShipDetailHelp, 0, 0, -5);
        collider(help, 960, 640);
        help.AddComponent<HelpOverlay>();
        text("Text", help, 0, 0, "Choose a ship for each row through its info screen");
        start.ShipDetailHelp.SetActiveRecursively(false);
        start.loadingText = text("LoadingText", null, 0, -1230, "");
        start.HintText = text("HintText", null, 0, -1330, "");
        GameObject back = shown("Back", null, -380, -260, 0);
        collider(back, 160, 80);
        // Back loads the "MainMenu" scene through LoadLevel.
        back.AddComponent<LoadLevel>().LevelName = "MainMenu";
    }
}
