/*
 * Exercises the battle model without any scene. Build makes a World whose loader returns the
 * test's JSON for "Levels/Test" and reads every other name from the Resources files next to the
 * test binaries; Run advances it in fixed 0.02-second steps. Tests listen on the world's added and
 * removed lists or fire weapons directly. They then check positions, rounds, removals, the static
 * GameWorld.Scores and the win or loss state.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BattleGroupModel;
using Xunit;

/// <summary>
/// The battle model on its own, on the shipped ship, weapon and enemy data; "Levels/Test" is the
/// level each test gives (single quotes stand for double ones).
/// </summary>
public class ModelTests
{
    /// <summary>
    /// A null level builds the shipped Level1 instead of Test.
    /// </summary>
    static World Build(string level, string primary, string secondary = null)
    {
        return new World(name => name == "Levels/Test" ? level.Replace('\'', '"') : Load(name),
            level == null ? "Level1" : "Test", primary, false, false, secondary, false, false);
    }

    static string Load(string name)
    {
        return File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", name + ".json"));
    }

    /// <summary>
    /// The step count is rounded, so 0.9 seconds gives exactly 45 updates even if the float
    /// division lands just under.
    /// </summary>
    static void Run(World world, float seconds)
    {
        for (int i = 0; i < Math.Round(seconds / 0.02f); i++)
            world.Update(0.02f);
    }

    [Fact]
    public void SpawnAppearsAtItsTimeAndMoves()
    {
        World world = Build("{'MaxEnemies': 2, 'EnemySpawns': [{'EnemyType': 'SuicideRaft', 'SpawnTime': 1, 'Position': {'X': 400, 'Y': 0}}]}", "vasper");
        List<IEnemyCraft> added = new List<IEnemyCraft>();
        world.WorldObjects.EnemyCraftAdded.Add(added.Add);

        // The spawn at 1 second is absent after 45 steps and present after 55. A second later it
        // has come about 50 units in from x 400, facing -x.
        Run(world, 0.9f);
        Assert.Empty(added);
        Run(world, 0.2f);
        Assert.Single(added);
        Run(world, 1);
        Assert.InRange(added[0].Position.X, 345, 355);
        Assert.Equal(-1, added[0].Forward.X, 2);
    }

    [Fact]
    public void ShotKillsTheEnemyInItsRadiusAndAddsItsPoints()
    {
        // Both rafts stay inactive for 60 seconds. The shot lands 30 units from the first raft and
        // 150 from the second, so only the first dies, giving 100 points, half the level's total.
        World world = Build("{'MaxEnemies': 2, 'EnemySpawns': [{'EnemyType': 'SuicideRaft', 'Position': {'X': 200, 'Y': 0}, 'InactiveTime': 60}, {'EnemyType': 'SuicideRaft', 'Position': {'X': 200, 'Y': 150}, 'InactiveTime': 60}]}", "Cyclone");
        List<IEnemyCraft> removed = new List<IEnemyCraft>();
        world.WorldObjects.EnemyCraftRemoved.Add(removed.Add);
        Run(world, 0.1f);
        IEnemyCraft near = world.WorldObjects.EnemyCrafts[0];

        Assert.Equal(FireAtPositionResult.Fired, world.WorldObjects.PlayerCrafts[0].Weapon1.FireAtPosition(new Vector2(230, 0)));
        Run(world, 3);

        Assert.Equal(new[] { near }, removed);
        Assert.False(near.WentOutOfBounds);
        Assert.Equal(1, world.WorldObjects.NumEnemies);
        Assert.Equal(100, GameWorld.Scores.TotalPoints);
        Assert.Equal(0.5f, GameWorld.Scores.GetPercentage(world.TotalPoints));
    }

    [Fact]
    public void WeaponRunsOutOfRoundsAndReloadsOneAtATime()
    {
        World world = Build("{'MaxEnemies': 1}", "vasper");
        Run(world, 0.1f);
        IPlayerWeapon gun = world.WorldObjects.PlayerCrafts[0].Weapon1;
        Vector2 sea = new Vector2(0, 100);

        Assert.Equal(FireAtPositionResult.Fired, gun.FireAtPosition(sea));
        // A call while the shot is under way answers Firing, and three shots 0.2 seconds apart
        // empty the gun.
        Assert.Equal(FireAtPositionResult.Firing, gun.FireAtPosition(sea));
        Assert.Equal(1, gun.NormalizedReloadTime);
        Run(world, 0.2f);
        gun.FireAtPosition(sea);
        Run(world, 0.2f);
        gun.FireAtPosition(sea);
        Run(world, 0.2f);

        Assert.Equal(0, gun.NumRounds);
        Assert.Equal(FireAtPositionResult.NoAmmo, gun.CanFire(sea));
        Assert.Equal(FireAtPositionResult.NoAmmo, gun.FireAtPosition(sea));
        // One second of reloading returns one round, and three more refill the gun.
        Run(world, 1);
        Assert.Equal(1, gun.NumRounds);
        Assert.Equal(FireAtPositionResult.Success, gun.CanFire(sea));
        Run(world, 3);
        Assert.Equal(gun.TotalRounds, gun.NumRounds);
        Assert.Equal(0, gun.NormalizedReloadTime);
    }

    [Fact]
    public void DefenceGunShootsDownTheMissile()
    {
        World world = Build("{'MaxEnemies': 1, 'EnemySpawns': [{'EnemyType': 'RocketSilo', 'Position': {'X': 100, 'Y': 0}}]}", "vasper");
        List<IEnemy> aimedAt = new List<IEnemy>(), shotDown = new List<IEnemy>();
        // The listeners are hooked through PlayerCraftAdded, so they attach when the ship enters
        // the world.
        world.WorldObjects.PlayerCraftAdded.Add(ship =>
        {
            ship.Weapon2.AddOnCIWSAbouttoFireListeners((weapon, enemy) => aimedAt.Add(enemy));
            ship.Weapon2.AddOnCIWSFiredListener((weapon, enemies) => shotDown.AddRange(enemies));
        });

        // Within 10 seconds one missile is aimed at and shot down, and the ship keeps its 3 hit
        // points.
        Run(world, 10);

        Assert.Single(aimedAt);
        Assert.Equal(aimedAt, shotDown);
        Assert.True(aimedAt[0].IsDead);
        Assert.Equal(3, world.WorldObjects.PlayerCrafts[0].HitPoints);
    }

    [Fact]
    public void WonWhenTheLastSpawnHasLeft()
    {
        // The waypoint at y 600 carries the helicopter out of bounds; it still counts toward the
        // win but earns no points.
        World world = Build("{'MaxEnemies': 1, 'EnemySpawns': [{'EnemyType': 'Helicopter', 'SpawnTime': 1, 'Position': {'X': 400, 'Y': 300}, 'Waypoints': [{'X': 400, 'Y': 600}]}]}", "vasper");
        IEnemyCraft gone = null;
        world.WorldObjects.EnemyCraftRemoved.Add(e => gone = e);

        Run(world, 2);
        Assert.False(world.PlayerWon());
        Run(world, 5);

        Assert.True(gone.WentOutOfBounds);
        Assert.True(world.PlayerWon());
        Assert.Equal(0, GameWorld.Scores.TotalPoints);
    }

    [Fact]
    public void Level1PlaysOutWithoutAnyView()
    {
        World world = Build(null, "vasper");
        List<List<BattleGroupModel.ConversationSection>> conversations = new List<List<BattleGroupModel.ConversationSection>>();
        world.AddConversationListener((sections, patrol) => conversations.Add(sections));

        // For up to 60 seconds of game time, each step fires Weapon1 at the first enemy with a
        // launch position whenever the gun answers Ok.
        while (world.GameTime < 60 && !world.PlayerWon() && !world.DidPlayerLose())
        {
            world.Update(0.02f);
            IPlayerWeapon gun = world.WorldObjects.PlayerCrafts[0].Weapon1;
            Vector2? aim = world.WorldObjects.EnemyCrafts.Select(e => e.GetLaunchPosition(gun)).FirstOrDefault(p => p != null);
            if (aim != null && gun.CanFire(aim.Value) == FireAtPositionResult.Ok)
                gun.FireAtPosition(aim.Value);
        }

        Assert.True(world.PlayerWon());
        Assert.Equal(world.TotalPoints, GameWorld.Scores.TotalPoints);
        Assert.Single(conversations);
    }
}
