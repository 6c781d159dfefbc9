/*
 * Runs the ShipSelect scene through Play commands against a save game stored as JSON in
 * PlayerPrefs, and calls SaveGame's purchase and unlock rules directly. Open prepares the prefs
 * and loads the scene, Line finds a screen line by path, and Saved reads the stored save back
 * after each click.
 */
using System.IO;
using System.Linq;
using BattleGroup.Helpers;
using BattleGroupModel;
using PribeRia.Game;
using UnityEngine;
using Xunit;

/// <summary>
/// The ShipSelect scene (ship buttons, ship info screen, start button) and the save game's rules.
/// Screen points: primary row y 520, secondary row y 380, ship i at x 90 + 130 * i (Ships.json order);
/// the info screen's OkButton 360 110 and UnlockButton 600 110; the start button 860 60.
/// </summary>
public class ShipSelectTests
{
    /// <summary>
    /// The first load wipes prefs so they can be written. The second load makes the scene read the
    /// level and the save, and it then runs two frames.
    /// </summary>
    static void Open(string level, string saveGame = null)
    {
        Play.Start("ShipSelect");
        PlayerPrefHelper.LevelName = level;
        if (saveGame != null)
            PlayerPrefs.SetString("SaveGame", saveGame.Replace('\'', '"'));
        Engine.LoadScene("ShipSelect");
        Engine.Frames(2);
    }

    static string Line(string path)
    {
        return Engine.Screen().FirstOrDefault(l => l.StartsWith(path + " "));
    }

    static SaveGame Saved()
    {
        // A missing save reads as "{}", which gives an empty SaveGame.
        return Serializer.DeserializeString<SaveGame>(PlayerPrefs.GetString("SaveGame", "{}"));
    }

    [Fact]
    public void WonLevelIsCreditedOnceOnReturnAndUnlocksItsShip()
    {
        Open("Level1");
        Assert.NotNull(Line("Primary/Armidale/PadlockImage"));
        // Fresh scores of 450 points plus won-game flags; loading the scene twice must still
        // credit the win once.
        GameWorld.Scores = new Scores();
        GameWorld.Scores.DEBUG_SetPoints(450);
        PlayerPrefHelper.ComingFromInGame = true;
        PlayerPrefHelper.PlayerWon = true;

        Engine.LoadScene("ShipSelect");
        Engine.LoadScene("ShipSelect");
        Engine.Frames(2);

        Assert.Equal(450, Saved().Points);
        Assert.Equal(new[] { "Level1" }, Saved().WonLevels);
        Assert.Null(Line("Primary/Armidale/PadlockImage"));
        // Armidale is ship 2, so its button is at screen x 90 + 130 * 2 = 350, which is world
        // -130.
        Assert.Equal("Primary/Armidale -130 200 ToBuyRed", Line("Primary/Armidale"));
    }

    [Fact]
    public void LockedShipAndSingleShipSecondaryRowShowTheirReasonForFiveSeconds()
    {
        Open("Level1");
        // Locked Armidale and the secondary vasper open no info screen; each shows its reason
        // instead.
        Play.Run("click 350 520", "click 90 380");
        Assert.Null(Line("ShipInfo/OkButton"));
        Assert.Equal("Primary/Armidale/LockedReason -130 140 LockedReason \"Win Level1 to unlock\"", Line("Primary/Armidale/LockedReason"));
        Assert.NotNull(Line("Secondary/vasper/LockedReason"));
        Play.Run("wait 5");
        Assert.Null(Line("Primary/Armidale/LockedReason"));
        Assert.Null(Line("Secondary/vasper/LockedReason"));
    }

    [Fact]
    public void InfoScreenPurchasesUnlocksAnAbilityAndSelects()
    {
        Open("Level3", "{'Points': 900, 'WonLevels': ['Level1']}");
        Assert.Equal("Primary/Armidale -130 200 ToBuy", Line("Primary/Armidale"));

        Play.Run("click 350 520");
        Assert.Equal("ShipInfo/OkButton -120 -210 OkButton \"Purchase\"", Line("ShipInfo/OkButton"));
        // The purchase takes 900 down to 400 points, and then unlocking TwinFire costs 300,
        // leaving 100.
        Play.Run("click 360 110");
        Assert.Equal(400, Saved().Points);
        Assert.Equal("ShipInfo/OkButton -120 -210 OkButton \"Ok\"", Line("ShipInfo/OkButton"));
        Assert.NotNull(Line("Primary/Armidale/Flash"));

        Play.Run("click 600 110");
        Assert.Equal(100, Saved().Points);
        Assert.Contains("TwinFire: unlocked  Subradar: locked (300)", Line("ShipInfo/Details"));
        Assert.Null(Line("ShipInfo/UnlockButton"));

        Play.Run("click 360 110");
        Assert.Null(Line("ShipInfo/Name"));
        Assert.Equal("Primary/Armidale -130 200 Selected", Line("Primary/Armidale"));
        Assert.Equal("Primary/vasper -390 200 Unselected", Line("Primary/vasper"));
    }

    [Fact]
    public void StartNeedsAFleetThenTypesTheLoadingTextAndLoadsInGameWithTheShips()
    {
        // Starting without a fleet shows the help overlay. After it is dismissed, x 220 picks ship
        // 1 as secondary and Ok confirms.
        Open("Level3", "{'UnlockedAbilities': ['Cyclone ABILITY_2']}");
        Play.Run("click 860 60");
        Assert.NotNull(Line("ShipDetailHelp/HelpOverlay"));
        Play.Run("click 480 320", "click 220 380", "click 360 110");
        Assert.Null(Line("ShipDetailHelp/HelpOverlay"));

        // Output is captured only around the start press, and carriage returns are stripped before
        // matching.
        StringWriter output = new StringWriter();
        Engine.Out = output;
        TextMesh loading = GameObject.Find("LoadingText").GetComponent<TextMesh>();
        TextMesh hint = GameObject.Find("HintText").GetComponent<TextMesh>();
        Play.Run("click 860 60", "wait 3");
        Engine.Out = System.Console.Out;

        Assert.Equal("Loading Satellite Uplink...", loading.text);
        Assert.StartsWith("Rocket silos", hint.text);
        Assert.Contains("Click a ship's turret", hint.text);
        Assert.Contains("Play audio Start\nPlay audio LoadingText\n", output.ToString().Replace("\r", ""));
        Assert.Contains("Loaded scene InGame", output.ToString());
        Assert.Equal("vasper Cyclone", PlayerPrefHelper.ShipNamePrimary + " " + PlayerPrefHelper.ShipNameSecondary);
        Assert.False(PlayerPrefHelper.PrimaryShipAbility1Unlocked || PlayerPrefHelper.SecondaryShipAbility1Unlocked);
        Assert.True(PlayerPrefHelper.SecondaryShipAbility2Unlocked);
    }

    [Fact]
    public void PurchaseNeedsAnUnlockedShipAndThePoints()
    {
        // Olympic is refused even with 5000 points. With 999 points, DestroyerFletcher costs 800,
        // leaving 199, and buying it again fails.
        SaveGame save = new SaveGame { Points = 5000 };
        Assert.False(save.Purchase(PlayerCraftType.Olympic));
        save.WonLevels.Add("Level1");
        save.Points = 999;
        Assert.False(save.CanPlayerAfford(PlayerCraftType.OliverHazardPerry));
        Assert.False(save.Purchase(PlayerCraftType.OliverHazardPerry));
        Assert.True(save.Purchase(PlayerCraftType.DestroyerFletcher));
        Assert.False(save.Purchase(PlayerCraftType.DestroyerFletcher));
        Assert.Equal(199, save.Points);
        Assert.True(save.IsShipPurchased(PlayerCraftType.DestroyerFletcher));
    }

    [Fact]
    public void AbilitiesUnlockInTurnOnPurchasedShipsForPoints()
    {
        // Armidale is not purchased, so its ability is refused. vasper's two unlocks cost 400 out
        // of 450, and a third attempt fails.
        SaveGame save = new SaveGame { Points = 1000, WonLevels = { "Level1" } };
        Assert.False(save.UnlockAbility(PlayerCraftType.Armidale));
        save.Points = 450;
        Assert.True(save.UnlockAbility(PlayerCraftType.vasper));
        Assert.True(save.UnlockAbility(PlayerCraftType.vasper));
        Assert.False(save.UnlockAbility(PlayerCraftType.vasper));
        Assert.True(save.IsAbilityUnlocked(Ability.ABILITY_2, PlayerCraftType.vasper));
        Assert.False(save.UnlockAbility(PlayerCraftType.Cyclone));
        Assert.Equal(50, save.Points);
    }
}
