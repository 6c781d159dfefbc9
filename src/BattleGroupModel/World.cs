using System;
using System.Collections.Generic;
using System.Linq;

namespace BattleGroupModel
{
	/// <summary>
	/// Listeners for one kind of change.
	/// </summary>
	public class EventManager<T>
	{
		event Action<T> listeners;

		public void Add(Action<T> listener)
		{
			listeners += listener;
		}

		internal void Raise(T obj)
		{
			if (listeners != null) listeners(obj);
		}
	}

	public class Scores
	{
		public int TotalPoints { get; private set; }

		/// <summary>
		/// The points won as a share (0 to 1) of the given total.
		/// </summary>
		public float GetPercentage(int total)
		{
			return total == 0 ? 0 : (float)TotalPoints / total;
		}

		public void DEBUG_SetPoints(int points)
		{
			TotalPoints = points;
		}

		internal void Add(int points)
		{
			TotalPoints += points;
		}
	}

	public static class GameWorld
	{
		/// <summary>
		/// The player's ships take no damage.
		/// </summary>
		public static bool GodMode;
		/// <summary>
		/// The points of the battle under way; a new World starts them at 0.
		/// </summary>
		public static Scores Scores;
	}

	/// <summary>
	/// The base of everything in the world.
	/// </summary>
	internal abstract class WorldObject : IGameObject
	{
		protected World world;
		internal bool Removed;
		event Action<IGameObject, int, Vector2?> damaged;

		public Vector2 Position { get; protected set; }
		public Vector2 LastPosition { get; protected set; }
		public Vector2 Velocity { get; protected set; }
		public Vector2 Forward { get; protected set; }
		public bool WentOutOfBounds { get; protected set; }

		public void AddGameObjectDamagedListener(Action<IGameObject, int, Vector2?> listener)
		{
			damaged += listener;
		}

		protected void RaiseDamaged(int amount, Vector2? origin)
		{
			if (damaged != null) damaged(this, amount, origin);
		}

		internal abstract void Update(float deltaTime);
	}

	/// <summary>
	/// What is in the world now; each kind has an add and a remove EventManager.
	/// </summary>
	public class WorldObjects
	{
		public readonly List<IPlayerCraft> PlayerCrafts = new List<IPlayerCraft>();
		public readonly List<IEnemyCraft> EnemyCrafts = new List<IEnemyCraft>();
		public readonly List<IEnemyMissile> EnemyMissiles = new List<IEnemyMissile>();
		public readonly List<IPlayerProjectile> PlayerProjectiles = new List<IPlayerProjectile>();
		public readonly EventManager<IPlayerCraft> PlayerCraftAdded = new EventManager<IPlayerCraft>();
		public readonly EventManager<IPlayerCraft> PlayerCraftRemoved = new EventManager<IPlayerCraft>();
		public readonly EventManager<IEnemyCraft> EnemyCraftAdded = new EventManager<IEnemyCraft>();
		public readonly EventManager<IEnemyCraft> EnemyCraftRemoved = new EventManager<IEnemyCraft>();
		public readonly EventManager<IEnemyMissile> EnemyMissileAdded = new EventManager<IEnemyMissile>();
		public readonly EventManager<IEnemyMissile> EnemyMissileRemoved = new EventManager<IEnemyMissile>();
		public readonly EventManager<IPlayerProjectile> PlayerProjectileAdded = new EventManager<IPlayerProjectile>();
		public readonly EventManager<IPlayerProjectile> PlayerProjectileRemoved = new EventManager<IPlayerProjectile>();

		/// <summary>
		/// Everything, in the order it came; World.Update runs them in this order.
		/// </summary>
		internal readonly List<WorldObject> All = new List<WorldObject>();
		event Action<bool, IPlayerWeapon, SpecialAbility> powerupActivated;

		public int NumEnemies { get { return EnemyCrafts.Count; } }
		public int MaxEnemies { get; internal set; }
		public int NumSubs { get { return EnemyCrafts.Count(e => e.Category == Category.AntiSubmarine); } }
		/// <summary>
		/// The fleet's velocity (the level's); the scenery moves the other way.
		/// </summary>
		public Vector2? WorldMovement { get; internal set; }

		/// <summary>
		/// Told when a special ability starts (true) or ends (false) on a weapon.
		/// </summary>
		public void AddPowerupActivatedListener(Action<bool, IPlayerWeapon, SpecialAbility> listener)
		{
			powerupActivated += listener;
		}

		/// <summary>
		/// True while an aim-indicator ability covers that kind of enemy.
		/// </summary>
		public bool AimIndicatorActivated(GameObjectType type)
		{
			return AbilityActive(type == GameObjectType.EnemyCraft ? SpecialAbility.AimIndicatorEnemy : SpecialAbility.AimIndicatorMissiles);
		}

		internal bool AbilityActive(SpecialAbility ability)
		{
			return All.OfType<PlayerCraft>().Any(c => c.HasAbility(ability));
		}

		internal void RaisePowerup(bool activated, IPlayerWeapon weapon, SpecialAbility ability)
		{
			if (powerupActivated != null) powerupActivated(activated, weapon, ability);
		}

		internal void Add(WorldObject o)
		{
			All.Add(o);
			if (o is PlayerCraft) Add(PlayerCrafts, PlayerCraftAdded, (IPlayerCraft)o);
			else if (o is EnemyCraft) Add(EnemyCrafts, EnemyCraftAdded, (IEnemyCraft)o);
			else if (o is EnemyMissile) Add(EnemyMissiles, EnemyMissileAdded, (IEnemyMissile)o);
			else Add(PlayerProjectiles, PlayerProjectileAdded, (IPlayerProjectile)o);
		}

		static void Add<T>(List<T> list, EventManager<T> added, T o)
		{
			list.Add(o);
			added.Raise(o);
		}

		internal void RemoveDead()
		{
			All.RemoveAll(o => o.Removed);
			RemoveDead(PlayerCrafts, PlayerCraftRemoved);
			RemoveDead(EnemyCrafts, EnemyCraftRemoved);
			RemoveDead(EnemyMissiles, EnemyMissileRemoved);
			RemoveDead(PlayerProjectiles, PlayerProjectileRemoved);
		}

		static void RemoveDead<T>(List<T> list, EventManager<T> removed)
		{
			foreach (T o in list.Where(o => ((WorldObject)(object)o).Removed).ToList())
			{
				list.Remove(o);
				removed.Raise(o);
			}
		}

		/// <summary>
		/// The live ship at that place in the fleet, else any live ship, else null.
		/// </summary>
		internal PlayerCraft GetPlayerCraft(PlayerCraftPosition position)
		{
			return All.OfType<PlayerCraft>().Where(c => !c.Removed).OrderBy(c => c.PlayerCraftPosition == position ? 0 : 1).FirstOrDefault();
		}

		/// <summary>
		/// The live ship whose hull covers the point, or null.
		/// </summary>
		internal PlayerCraft CraftAt(Vector2 point)
		{
			return All.OfType<PlayerCraft>().FirstOrDefault(c => !c.Removed && Math.Abs(point.X - c.Position.X) <= c.Bounds.X / 2f && Math.Abs(point.Y - c.Position.Y) <= c.Bounds.Y / 2f);
		}

		internal bool NearPlayer(Vector2 point, float distance)
		{
			return All.OfType<PlayerCraft>().Any(c => !c.Removed && (c.Position - point).Magnitude() < distance);
		}

		/// <summary>
		/// The live enemies of that kind within the distance of the point (their size counted), nearest first.
		/// </summary>
		internal List<T> EnemiesNear<T>(Vector2 point, float distance) where T : Enemy
		{
			return All.OfType<T>().Where(e => !e.Removed && (e.Position - point).Magnitude() <= distance + e.HitRadius)
				.OrderBy(e => (e.Position - point).Magnitude()).ToList();
		}
	}

	/// <summary>
	/// A battle: one level played by the chosen ships. Build it, join the add and remove events of
	/// WorldObjects and the world's listeners, then call Update for each step.
	/// </summary>
	public class World
	{
		/// <summary>
		/// Where the ships sit; enemies outside the play area (the 960 x 640 screen and a margin) are gone.
		/// </summary>
		static readonly Vector2 PrimaryPosition = new Vector2(-320, 60), SecondaryPosition = new Vector2(-320, -130);
		internal const float ScreenHalfWidth = 480, ScreenHalfHeight = 320, PlayAreaMargin = 150;

		readonly List<EnemyData> enemyData;
		readonly List<WeaponData> weaponData;
		readonly List<PlayerCraft> ships = new List<PlayerCraft>();
		readonly PlayerCraft primary;
		int nextSpawn, nextConversation, nextStationary;
		bool started;
		event Action<List<ConversationSection>, bool> conversationStarted;
		event Action<StationaryObjectSpawn, Vector2> stationaryObjectSpawned;
		internal readonly Random Random = new Random(1);

		public LevelData Level { get; private set; }
		public WorldObjects WorldObjects { get; private set; }
		/// <summary>
		/// Seconds of battle so far.
		/// </summary>
		public float GameTime { get; private set; }
		/// <summary>
		/// The points all of the level's enemies are worth.
		/// </summary>
		public int TotalPoints { get; private set; }
		public bool DEBUG_PlayerWon;

		public List<EnemySpawn> EnemySpawns { get { return Level.EnemySpawns; } }
		public List<StationaryObjectSpawn> StationaryObjects { get { return Level.StationaryObjects; } }

		/// <summary>
		/// loadText gives the JSON text of a resource by name: "Levels/" + levelName, "Ships", "Weapons"
		/// and "Enemies". Ship names are PlayerCraftType names; no secondary ship: null, "" or "NONE".
		/// </summary>
		public World(Func<string, string> loadText, string levelName,
			string primaryShip, bool primaryAbility1, bool primaryAbility2,
			string secondaryShip, bool secondaryAbility1, bool secondaryAbility2)
		{
			Level = Serializer.DeserializeString<LevelData>(loadText("Levels/" + levelName));
			List<PlayerCraftData> shipData = Serializer.DeserializeString<List<PlayerCraftData>>(loadText("Ships"));
			weaponData = Serializer.DeserializeString<List<WeaponData>>(loadText("Weapons"));
			enemyData = Serializer.DeserializeString<List<EnemyData>>(loadText("Enemies"));

			Level.EnemySpawns = Level.EnemySpawns.OrderBy(s => s.SpawnTime).ToList();
			Level.StationaryObjects = Level.StationaryObjects.OrderBy(s => s.SpawnTime).ToList();
			Level.Conversations = Level.Conversations.OrderBy(c => c.Time).ToList();
			TotalPoints = Level.EnemySpawns.Sum(s => GetEnemyData(s.EnemyType).Points);
			GameWorld.Scores = new Scores();
			WorldObjects = new WorldObjects { MaxEnemies = Level.MaxEnemies, WorldMovement = Level.WorldMovement };

			bool single = string.IsNullOrEmpty(secondaryShip) || secondaryShip == PlayerCraftType.NONE.ToString();
			primary = AddShip(shipData, primaryShip, PlayerCraftPosition.Primary, single ? new Vector2(-320, 0) : PrimaryPosition, primaryAbility1, primaryAbility2);
			if (!single)
			{
				AddShip(shipData, secondaryShip, PlayerCraftPosition.Secondary, SecondaryPosition, secondaryAbility1, secondaryAbility2);
			}
		}

		PlayerCraft AddShip(List<PlayerCraftData> shipData, string name, PlayerCraftPosition position, Vector2 at, bool ability1, bool ability2)
		{
			PlayerCraftType type = (PlayerCraftType)Enum.Parse(typeof(PlayerCraftType), name);
			PlayerCraft ship = new PlayerCraft(this, shipData.First(d => d.PlayerCraftType == type), position, at, ability1, ability2);
			ships.Add(ship);
			return ship;
		}

		internal WeaponData GetWeaponData(WeaponType type)
		{
			return weaponData.First(w => w.WeaponType == type);
		}

		EnemyData GetEnemyData(EnemyType type)
		{
			return enemyData.First(e => e.EnemyType == type);
		}

		/// <summary>
		/// Told of each conversation of the level at its time, with the level's patrol flag.
		/// </summary>
		public void AddConversationListener(Action<List<ConversationSection>, bool> listener)
		{
			conversationStarted += listener;
		}

		/// <summary>
		/// Told of each stationary object at its time, with how far the fleet has moved by then.
		/// </summary>
		public void AddStationaryObjectListener(Action<StationaryObjectSpawn, Vector2> listener)
		{
			stationaryObjectSpawned += listener;
		}

		/// <summary>
		/// Advances the battle. The first call brings in the ships (WorldObjects' add events).
		/// </summary>
		public void Update(float deltaTime)
		{
			if (!started)
			{
				started = true;
				ships.ForEach(WorldObjects.Add);
			}

			GameTime += deltaTime;

			while (nextSpawn < EnemySpawns.Count && EnemySpawns[nextSpawn].SpawnTime <= GameTime && WorldObjects.NumEnemies < WorldObjects.MaxEnemies)
			{
				EnemySpawn spawn = EnemySpawns[nextSpawn++];
				WorldObjects.Add(new EnemyCraft(this, spawn, GetEnemyData(spawn.EnemyType)));
			}

			while (nextConversation < Level.Conversations.Count && Level.Conversations[nextConversation].Time <= GameTime)
			{
				Conversation conversation = Level.Conversations[nextConversation++];
				if (conversationStarted != null) conversationStarted(conversation.Sections, Level.Patrol);
			}

			while (nextStationary < StationaryObjects.Count && StationaryObjects[nextStationary].SpawnTime <= GameTime)
			{
				StationaryObjectSpawn spawn = StationaryObjects[nextStationary++];
				if (stationaryObjectSpawned != null) stationaryObjectSpawned(spawn, Level.WorldMovement * spawn.SpawnTime);
			}

			foreach (WorldObject o in WorldObjects.All.ToList())
			{
				if (!o.Removed) o.Update(deltaTime);
			}
			WorldObjects.RemoveDead();
		}

		/// <summary>
		/// The primary ship is gone.
		/// </summary>
		public bool DidPlayerLose()
		{
			return primary.IsDead;
		}

		/// <summary>
		/// Every spawn has come and no enemy is left (or DEBUG_PlayerWon), with the primary ship afloat.
		/// </summary>
		public bool PlayerWon()
		{
			return !DidPlayerLose() && (DEBUG_PlayerWon || (nextSpawn == EnemySpawns.Count && WorldObjects.NumEnemies == 0));
		}

		internal static bool OnScreen(Vector2 p)
		{
			return Math.Abs(p.X) <= ScreenHalfWidth && Math.Abs(p.Y) <= ScreenHalfHeight;
		}

		internal static bool InPlayArea(Vector2 p)
		{
			return Math.Abs(p.X) <= ScreenHalfWidth + PlayAreaMargin && Math.Abs(p.Y) <= ScreenHalfHeight + PlayAreaMargin;
		}
	}
}
