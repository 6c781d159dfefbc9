using System;
using System.Collections.Generic;

namespace BattleGroupModel
{
	/// <summary>
	/// The ship an enemy goes for: its place in the fleet, or any other live ship once that one is gone.
	/// </summary>
	public class Target
	{
		readonly PlayerCraftPosition ship;

		internal Target(PlayerCraftPosition ship)
		{
			this.ship = ship;
		}

		/// <summary>
		/// Where the targeted ship is, or null when the fleet is gone.
		/// </summary>
		public Vector2? GetPosition(WorldObjects worldObjects)
		{
			PlayerCraft craft = worldObjects.GetPlayerCraft(ship);
			return craft == null ? (Vector2?)null : craft.Position;
		}
	}

	/// <summary>
	/// What enemy crafts and missiles share: hit points, the kill's points, the player's aim.
	/// </summary>
	internal abstract class Enemy : WorldObject, IEnemy
	{
		const float WarningDistance = 150;

		protected int maxHitPoints, points;
		/// <summary>
		/// How far from its middle a burst still hits it.
		/// </summary>
		internal float HitRadius;

		public int HitPoints { get; protected set; }
		public float ShowAimpointHelperTime { get; protected set; }
		public abstract GameObjectType GameObjectType { get; }

		public bool IsDead { get { return Removed; } }
		public bool AtFullHealth { get { return HitPoints == maxHitPoints; } }
		public bool IsCloseToPlayer { get { return world.WorldObjects.NearPlayer(Position, WarningDistance); } }

		public Vector2? GetLaunchPosition(IPlayerWeapon weapon)
		{
			if (weapon == null) return null;

			Vector2 point = Position;
			float speed = weapon.WeaponData.Speed;
			for (int i = 0; i < 3 && speed > 0; i++)
			{
				point = Position + Velocity * ((point - weapon.Position).Magnitude() / speed);
			}

			if (weapon.WeaponData.Range > 0 && (point - weapon.Position).Magnitude() > weapon.WeaponData.Range) return null;
			return point;
		}

		/// <summary>
		/// A hit; at 0 hit points it is dead and its points are won.
		/// </summary>
		internal void Damage(int amount, Vector2 origin)
		{
			HitPoints = Math.Max(0, HitPoints - amount);
			RaiseDamaged(amount, origin);
			if (HitPoints == 0)
			{
				Removed = true;
				GameWorld.Scores.Add(points);
			}
		}

		/// <summary>
		/// Leaves the world when outside the play area.
		/// </summary>
		protected bool LeftPlayArea()
		{
			WentOutOfBounds = !World.InPlayArea(Position);
			Removed |= WentOutOfBounds;
			return WentOutOfBounds;
		}
	}

	/// <summary>
	/// An enemy craft. It follows its spawn's waypoints (and stops at the last one when its data says
	/// StopAndFireAtFinalDestination), or with none heads for its target until within its Range, where
	/// a surface craft stops and an aircraft flies on. It fires at its target while on screen and
	/// within Range. A submarine stays hidden except for SurfaceTime after each shot or while a
	/// Subradar is on.
	/// </summary>
	internal class EnemyCraft : Enemy, IEnemyCraft
	{
		const float WaypointReach = 20, SurfaceTime = 3;

		readonly EnemySpawn spawn;
		int waypoint;
		bool stopped, passed;
		float age, reload, lastFired = float.MinValue;
		event Action<IEnemyCraft> missileDeflected;

		public EnemyData EnemyData { get; private set; }
		public Target Target { get; private set; }
		public float NormalizedTurnAmount { get; private set; }
		public bool Turning { get; private set; }

		internal EnemyCraft(World world, EnemySpawn spawn, EnemyData data)
		{
			this.world = world;
			this.spawn = spawn;
			EnemyData = data;
			HitPoints = maxHitPoints = data.HitPoints;
			points = data.Points;
			HitRadius = data.DamageRadius;
			ShowAimpointHelperTime = spawn.ShowAimpointHelperTime ?? data.ShowAimpointHelperTime;
			Target = new Target(spawn.Target);
			Position = LastPosition = spawn.Position;
			reload = data.ReloadTime;
			Vector2? goal = Goal();
			Forward = goal == null ? new Vector2(-1, 0) : (goal.Value - Position).Normalize();
		}

		public override GameObjectType GameObjectType { get { return GameObjectType.EnemyCraft; } }
		public EnemyType EnemyType { get { return EnemyData.EnemyType; } }
		public Category Category { get { return EnemyData.Category; } }
		public float Speed { get { return EnemyData.Speed; } }
		public float DamageRadius { get { return EnemyData.DamageRadius; } }
		public bool IsShip { get { return Category == Category.AntiShip || Category == Category.AntiSubmarine; } }
		public bool IsLand { get { return Category == Category.AntiLand; } }
		public bool IsAirplane { get { return EnemyData.IsAirplane; } }
		public bool IsLargePlane { get { return EnemyData.IsLargePlane; } }
		public bool IsBuilding { get { return EnemyData.IsBuilding; } }
		public bool IsBoss { get { return EnemyData.IsBoss; } }
		public string ReplaceWithStationaryOnDeath { get { return spawn.ReplaceWithStationaryOnDeath; } }
		public float NormalizedHeight { get { return Category == Category.AntiAir ? 1 : 0; } }
		public Vector2 Right { get { return new Vector2(Forward.Y, -Forward.X); } }
		public int CurrentDamagePhase { get { return (maxHitPoints - HitPoints) * 3 / maxHitPoints; } }

		public bool IsInactive()
		{
			return age < spawn.InactiveTime;
		}

		bool Surfaced { get { return age - lastFired < SurfaceTime; } }

		public bool IsHidden
		{
			get { return Category == Category.AntiSubmarine && !Surfaced && !world.WorldObjects.AbilityActive(SpecialAbility.Subradar); }
		}

		public EnemyCraftMode EnemyCraftMode
		{
			get { return EnemyData.SecondaryMode && Surfaced ? EnemyCraftMode.Secondary : EnemyCraftMode.Normal; }
		}

		public Vector2? CurrentWaypoint
		{
			get { return waypoint < spawn.Waypoints.Count ? spawn.Waypoints[waypoint] : (Vector2?)null; }
		}

		public void AddMissileDeflectedLisetner(Action<IEnemyCraft> listener)
		{
			missileDeflected += listener;
		}

		internal void Deflect()
		{
			if (missileDeflected != null) missileDeflected(this);
		}

		Vector2? Goal()
		{
			if (spawn.Waypoints.Count > 0) return CurrentWaypoint;
			return passed ? null : Target.GetPosition(world.WorldObjects);
		}

		internal override void Update(float deltaTime)
		{
			LastPosition = Position;
			age += deltaTime;
			reload -= deltaTime;
			Turning = false;
			NormalizedTurnAmount = 0;
			// A still surface craft lies in the scenery, which moves against the fleet (its view rides with it).
			if (Velocity.MagnitudeSquared() == 0 && (Category == Category.AntiLand || Category == Category.AntiShip))
			{
				Position -= world.Level.WorldMovement * deltaTime;
			}
			if (IsInactive()) return;

			Vector2? goal = Goal();
			if (goal != null)
			{
				Vector2 toGoal = goal.Value - Position;
				if (spawn.Waypoints.Count > 0 && toGoal.Magnitude() < WaypointReach)
				{
					waypoint++;
					stopped = CurrentWaypoint == null && EnemyData.StopAndFireAtFinalDestination;
				}
				else if (spawn.Waypoints.Count == 0 && toGoal.Magnitude() <= EnemyData.Range)
				{
					passed = true;
					stopped = Category != Category.AntiAir;
				}
				else
				{
					Turn(toGoal, deltaTime);
				}
			}

			Velocity = stopped ? new Vector2() : Forward * EnemyData.Speed;
			Position += Velocity * deltaTime;
			if (!LeftPlayArea()) Fire();
		}

		void Turn(Vector2 toGoal, float deltaTime)
		{
			Vector2 want = toGoal.Normalize();
			float angle = (float)(Math.Atan2(Forward.X * want.Y - Forward.Y * want.X, Forward.Dot(want)) * 180 / Math.PI);
			float max = EnemyData.TurnRate * deltaTime;
			float turn = max > 0 ? Math.Clamp(angle, -max, max) : angle;
			Forward = Forward.Rotate(turn).Normalize();
			Turning = Math.Abs(turn) > 0.01f;
			NormalizedTurnAmount = max > 0 ? turn / max : 0;
		}

		void Fire()
		{
			PlayerCraft target = world.WorldObjects.GetPlayerCraft(spawn.Target);
			if (EnemyData.ReloadTime <= 0 || reload > 0 || target == null || !World.OnScreen(Position)) return;
			if (EnemyData.Range > 0 && (target.Position - Position).Magnitude() > EnemyData.Range) return;

			reload = EnemyData.ReloadTime;
			EnemyMissile missile = new EnemyMissile(world, this, target);
			lastFired = age;
			world.WorldObjects.Add(missile);
		}
	}

	/// <summary>
	/// A missile, rocket or torpedo flies at its ship, following it, and hits it on arrival; a bomb
	/// falls where it was aimed (up to Spread off) and hits the ship there, if any.
	/// </summary>
	internal class EnemyMissile : Enemy, IEnemyMissile
	{
		readonly EnemyData data;
		readonly PlayerCraft target;
		Vector2 aim;
		event Action<IEnemyMissile> bombMissedTarget;

		public bool SelfLaunched { get; private set; }

		internal EnemyMissile(World world, EnemyCraft launcher, PlayerCraft target)
		{
			this.world = world;
			this.target = target;
			data = launcher.EnemyData;
			HitPoints = maxHitPoints = 1;
			HitRadius = 10;
			SelfLaunched = launcher.IsHidden;
			Position = LastPosition = launcher.Position;
			aim = target.Position;
			if (IsBomb)
			{
				aim += new Vector2((float)world.Random.NextDouble() * 2 - 1, (float)world.Random.NextDouble() * 2 - 1) * data.Spread;
			}
			Forward = (aim - Position).Normalize();
			Velocity = Forward * data.MissileSpeed;
		}

		public override GameObjectType GameObjectType { get { return GameObjectType.EnemyMissile; } }
		public EnemyMissileLaunchType EnemyMissileLaunchType { get { return data.Weapon; } }

		public EnemyMissileType MissileType
		{
			get
			{
				if (data.Weapon == EnemyMissileLaunchType.Rocket_Brimstone) return EnemyMissileType.Rocket_Brimstone;
				return data.Weapon == EnemyMissileLaunchType.Rocket_RPG ? EnemyMissileType.Rocket_RPG : EnemyMissileType.None;
			}
		}

		bool IsBomb { get { return data.Weapon == EnemyMissileLaunchType.Bomb; } }

		/// <summary>
		/// Guided: missiles and rockets, which ECM turns away.
		/// </summary>
		public bool EngineFiring
		{
			get { return !IsBomb && data.Weapon != EnemyMissileLaunchType.Torpedo_Fast && data.Weapon != EnemyMissileLaunchType.Torpedo_Slow; }
		}

		public void AddBombMissedTargetListener(Action<IEnemyMissile> listener)
		{
			bombMissedTarget += listener;
		}

		internal override void Update(float deltaTime)
		{
			LastPosition = Position;
			if (!IsBomb && !target.IsDead) aim = target.Position;

			float step = data.MissileSpeed * deltaTime;
			if ((aim - Position).Magnitude() > step)
			{
				Forward = (aim - Position).Normalize();
				Velocity = Forward * data.MissileSpeed;
				Position += Velocity * deltaTime;
				return;
			}

			Position = aim;
			Removed = true;
			PlayerCraft hit = IsBomb ? world.WorldObjects.CraftAt(aim) : (target.IsDead ? null : target);
			if (hit != null)
			{
				hit.Damage(data.MissileDamage, Position, EngineFiring, data.Emp);
			}
			else if (IsBomb && bombMissedTarget != null)
			{
				bombMissedTarget(this);
			}
		}
	}
}
