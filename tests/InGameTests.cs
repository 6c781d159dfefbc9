/*
 * Plays the InGame scene end to end. Start boots Splash on wiped prefs, writes the level and ship
 * names, loads InGame and returns the scene's static GameWorldView. Play.Run then feeds text
 * commands, and the asserts read both the model behind the view and the lines of Engine.Screen.
 * Each xUnit test gets a new instance, so the constructor sends all engine output into its own
 * writer; Dispose restores the console before scanning it, and some tests also search that writer
 * for audio lines.
 */
using System;
using System.IO;
using System.Linq;
using BattleGroup.Helpers;
using BattleGroupModel;
using UnityEngine;
using Xunit;

/// <summary>
/// The InGame scene as the host registers it, played with the host's commands. Screen pixels are the
/// world's x + 480 and y + 320. Level1's opening conversation runs from 0.5 to about 5 seconds.
/// </summary>
public class InGameTests : IDisposable
{
    readonly StringWriter output = new StringWriter();

    public InGameTests()
    {
        Engine.Out = output;
    }

    /// <summary>
    /// The stand-in reports a script's exception as an "Error:" line and goes on: none may come.
    /// </summary>
    public void Dispose()
    {
        Engine.Out = Console.Out;
        Assert.DoesNotContain("Error:", output.ToString());
    }

    /// <summary>
    /// Going through Play.Start resets the engine and deletes the prefs file before the level and
    /// ship names are written. InGame is then loaded directly, not through Splash's own hand-over.
    /// </summary>
    static GameWorldView Start(string level, string ship, string secondary = "")
    {
        Play.Start("Splash");
        PlayerPrefHelper.LevelName = level;
        PlayerPrefHelper.ShipNamePrimary = ship;
        PlayerPrefHelper.ShipNameSecondary = secondary;
        Engine.LoadScene("InGame");
        return GameWorldView.GameWorldStatic;
    }

    /// <summary>
    /// Turns a world point into a screen command by the offsets in the class summary, truncating
    /// toward zero: "down" at (-100.7, 20) becomes "down 379 340".
    /// </summary>
    static string At(string command, BattleGroupModel.Vector2 p)
    {
        return command + " " + (int)(p.X + 480) + " " + (int)(p.Y + 320);
    }

    [Fact]
    public void TurretSelectsTheWeaponThatFiresAtAnEnemyUntilItDiesAndTheScoreRises()
    {
        GameWorldView world = Start("Level1", "vasper");
        // Nine seconds clears the opening conversation. The click here must leave Weapon2
        // selected, and the click at x 210 switches to Weapon1, whose magazine must still be full.
        Play.Run("wait 9", "click 110 320");
        PlayerCraftView ship = world.GetPrimaryShip();
        Assert.Same(ship.Model.Weapon2, world.SelectedWeapon());
        Play.Run("click 210 320");
        IPlayerWeapon gun = world.SelectedWeapon();
        Assert.Same(ship.Model.Weapon1, gun);
        Assert.Equal(gun.TotalRounds, gun.NumRounds);
        TextMesh score = GameObject.Find("MissionOverlay").GetComponent<TextMesh>();
        Assert.Equal("(0)", score.text);

        IEnemyCraft raft = world.EnemyCrafts.Single().Model;
        // Each pass is one drag: press 60 units above the raft's launch point, move onto it,
        // release, then give the round 1.6 seconds. There are at most three tries, and the loop
        // stops as soon as the raft is dead.
        for (int i = 0; i < 3 && !raft.IsDead; i++)
        {
            // This is recomputed every pass because the raft moves; .Value throws if there is no
            // launch position for this gun.
            BattleGroupModel.Vector2 aim = raft.GetLaunchPosition(gun).Value;
            Play.Run(At("down", aim + new BattleGroupModel.Vector2(0, 60)), At("move", aim), At("up", aim), "wait 1.6");
        }

        Assert.True(raft.IsDead);
        Assert.Equal("(22)", score.text);
    }

    [Fact]
    public void ALargeShipsSecondTurretFiresItsWeaponOncePerRelease()
    {
        GameWorldView world = Start("Level1", "Invincible");
        Play.Run("wait 9", "click 120 320");
        IPlayerWeapon gun = world.GetPrimaryShip().Model.Weapon2;
        Assert.Same(gun, world.SelectedWeapon());

        // One click here must spend exactly one round of Weapon2.
        Play.Run("click 160 450");
        Assert.Equal(gun.TotalRounds - 1, gun.NumRounds);
    }

    [Fact]
    public void EnemyMissileDamagesAShip()
    {
        GameWorldView world = Start("Level3", "Armidale");
        // By 10 seconds an enemy missile is on screen, and by 14.2 it has hit the primary ship.
        Play.Run("wait 10");
        Assert.Contains(Engine.Screen(), line => line.StartsWith("EnemyMissile(Clone)/Image"));
        Play.Run("wait 4.2");

        PlayerCraftView ship = world.GetPrimaryShip();
        Assert.Equal(2, ship.HitPoints);
        Assert.Equal(1, ship.transform.FindChild("DamageSmoke1").childCount);
        Assert.Contains("Play audio HitExplosions", output.ToString());
    }

    [Fact]
    public void ConversationPausesTheGameThroughThePauseMenuAndAClickAdvancesIt()
    {
        GameWorldView world = Start("Level1", "vasper");
        // The conversation opens at 0.5 and has already paused the game by 1.2, so the time read
        // here must not move.
        Play.Run("wait 1.2");
        float time = world.GameTime;
        Play.Run("wait 0.5");
        Assert.True(world.IsPaused);
        Assert.Equal(time, world.GameTime);
        Assert.Contains("ConversationTop/ConversationPicture -380 220 Admiral", Engine.Screen());

        // The conversation's pause must outlast two Escape presses, with game time still frozen.
        Play.Run("key Escape", "key Escape", "wait 0.5");
        Assert.True(world.IsPaused);
        Assert.Equal(time, world.GameTime);

        // A click advances to the Captain's section. A second click ends the conversation, after
        // which the game runs again.
        Play.Run("click 700 300");
        Assert.Contains("ConversationBottom/ConversationPicture -380 -220 Captain", Engine.Screen());
        Play.Run("wait 0.6", "click 700 300", "wait 0.6");

        Assert.False(world.IsPaused);
        Assert.True(world.GameTime > time);
        Assert.DoesNotContain(Engine.Screen(), line => line.StartsWith("Conversation"));
    }

    [Fact]
    public void ALineWithoutAudioAfterAVoicedOneStaysForItsTextLength()
    {
        GameWorldView world = Start("Level1", "vasper");
        // Section 1 loses its audio name, so its display time comes from its text: it is still
        // shown at 7 seconds and gone by 8.5.
        world.World.Level.Conversations[0].Sections[1].AudioFileName = null;
        Play.Run("wait 7");
        Assert.True(world.IsPaused);
        Assert.Contains("ConversationBottom/ConversationPicture -380 -220 Captain", Engine.Screen());

        Play.Run("wait 1.5");
        Assert.False(world.IsPaused);
        Assert.DoesNotContain(Engine.Screen(), line => line.StartsWith("Conversation"));
    }

    [Fact]
    public void EscapePausesWithTheMenuAndResumes()
    {
        GameWorldView world = Start("Level1", "vasper");
        Play.Run("wait 6", "key Escape");
        float time = world.GameTime;
        // A click while paused must not fire, so the weapon keeps all its rounds.
        Play.Run("wait 1", "click 700 300");
        Assert.True(world.IsPaused && world.PauseMenu.active);
        Assert.Equal(time, world.GameTime);
        Assert.Equal(world.SelectedWeapon().TotalRounds, world.SelectedWeapon().NumRounds);

        Play.Run("key Escape", "wait 1");
        Assert.False(world.IsPaused || world.PauseMenu.active);
        Assert.True(world.GameTime > time);
        Play.Run("click 80 600");
        Assert.True(world.IsPaused && world.PauseMenu.active);
    }

    [Fact]
    public void WinningShowsTheEndMenuWithItsStarsAndMenuButtonReturnsAWin()
    {
        GameWorldView world = Start("Level1", "vasper");
        Play.Run("wait 6");
        // Half the level's points plus a forced win must give two full stars. The MenuButton at
        // world (-90, -60) is clicked at screen (390, 260).
        GameWorld.Scores.DEBUG_SetPoints(world.World.TotalPoints / 2);
        world.World.DEBUG_PlayerWon = true;
        Play.Run("wait 2");

        Assert.True(world.GameOver && world.EndMenu.active);
        Assert.Equal(new[] { "StarFull", "StarFull", "StarEmpty" }, world.Stars.Select(star => star.renderer.sharedMaterial.name));
        Assert.Contains("EndMenu/MenuButton -90 -60 MenuGameOver", Engine.Screen());
        Play.Run("click 390 260");
        Assert.Equal("MainMenu", Application.loadedLevelName);
        Assert.Contains("Level1", SaveGameManager.Instance.CurrentSaveGame.WonLevels);
    }

    [Fact]
    public void TouchAimFiresLikeAMouseAim()
    {
        GameWorldView world = Start("Level1", "vasper");
        Play.Run("wait 9");
        IPlayerWeapon gun = world.SelectedWeapon();
        IEnemyCraft raft = world.EnemyCrafts.Single().Model;
        BattleGroupModel.Vector2 aim = raft.GetLaunchPosition(gun).Value;

        // Touch 1 makes the same drag and spends its round on release.
        Play.Run(At("touch begin 1", aim + new BattleGroupModel.Vector2(0, 60)), At("touch move 1", aim), At("touch end 1", aim));
        Assert.Equal(gun.TotalRounds - 1, gun.NumRounds);
        Play.Run("wait 1.6");
        Assert.True(raft.IsDead);
    }

    [Fact]
    public void AWeaponThatCannotFireShowsNoAmmo()
    {
        GameWorldView world = Start("Level1", "vasper");
        Play.Run("wait 6");
        // Four clicks 0.2 seconds apart empty the selected gun.
        for (int i = 0; i < 4; i++)
            Play.Run("click 700 400", "wait 0.2");

        Assert.Equal(0, world.SelectedWeapon().NumRounds);
        Assert.Contains(Engine.Screen(), line => line.StartsWith("NoAmmo(Clone) 220 80"));
        Assert.Contains(Engine.Screen(), line => line.EndsWith("DamageAreaNoAmmo"));
    }

    [Fact]
    public void LosingThePrimaryShipLosesWhileTheSecondFloatsAndShowsTheEndMenuWithoutStars()
    {
        GameWorldView world = Start("Level3", "Armidale", "OliverHazardPerry");
        Play.Run("wait 22");

        Assert.True(world.World.DidPlayerLose());
        Assert.Null(world.GetPrimaryShip());
        Assert.NotNull(world.GetSecondaryShip());
        Assert.True(world.GameOver && world.EndMenu.active);
        Assert.All(world.Stars, star => Assert.Equal("StarEmpty", star.renderer.sharedMaterial.name));
    }

    [Fact]
    public void AStoppedRaftDriftsWithTheSceneryInTheModelAsOnScreen()
    {
        GameWorldView world = Start("Level1", "vasper");
        // At 25 seconds the first raft hangs under StationaryParent. Its transform's world x must
        // stay within one unit of its model x.
        Play.Run("wait 25");
        EnemyCraftView raft = world.EnemyCrafts.First();

        Assert.Same(world.StationaryParent.transform, raft.transform.parent);
        Assert.InRange(raft.Model.Position.X, -200, -50);
        Assert.InRange(raft.transform.position.x - raft.Model.Position.X, -1, 1);
    }
}
