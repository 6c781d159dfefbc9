using System;
using System.Collections.Generic;

namespace BattleGroupModel
{
	/// <summary>
	/// Anything in the world; LastPosition is where it was before the last World.Update.
	/// </summary>
	public interface IGameObject
	{
		Vector2 Position { get; }
		Vector2 LastPosition { get; }
		Vector2 Velocity { get; }
		Vector2 Forward { get; }
		bool WentOutOfBounds { get; }
		/// <summary>
		/// Told of each hit: the object, the damage done and where the hit came from.
		/// </summary>
		void AddGameObjectDamagedListener(Action<IGameObject, int, Vector2?> listener);
	}

	/// <summary>
	/// An enemy craft or missile, which the player shoots at.
	/// </summary>
	public interface IEnemy : IGameObject
	{
		bool IsDead { get; }
		bool AtFullHealth { get; }
		bool IsCloseToPlayer { get; }
		GameObjectType GameObjectType { get; }
		/// <summary>
		/// 0: no aim helper; otherwise shown after this many seconds, kept until it dies when below 0.
		/// </summary>
		float ShowAimpointHelperTime { get; }
		/// <summary>
		/// The point the weapon must fire at to hit this enemy, or null when out of its reach.
		/// </summary>
		Vector2? GetLaunchPosition(IPlayerWeapon weapon);
	}

	public interface IEnemyCraft : IEnemy
	{
		EnemyType EnemyType { get; }
		EnemyData EnemyData { get; }
		Category Category { get; }
		EnemyCraftMode EnemyCraftMode { get; }
		int HitPoints { get; }
		/// <summary>
		/// Thirds of the hit points lost: 0 to 3.
		/// </summary>
		int CurrentDamagePhase { get; }
		float Speed { get; }
		float DamageRadius { get; }
		Vector2 Right { get; }
		Target Target { get; }
		/// <summary>
		/// The waypoint it is heading for, null when it has none left.
		/// </summary>
		Vector2? CurrentWaypoint { get; }
		/// <summary>
		/// 1 for aircraft, 0 on the surface.
		/// </summary>
		float NormalizedHeight { get; }
		/// <summary>
		/// This step's turn as a share of its turn rate, -1 to 1.
		/// </summary>
		float NormalizedTurnAmount { get; }
		bool Turning { get; }
		bool IsHidden { get; }
		bool IsShip { get; }
		bool IsLand { get; }
		bool IsAirplane { get; }
		bool IsLargePlane { get; }
		bool IsBuilding { get; }
		bool IsBoss { get; }
		string ReplaceWithStationaryOnDeath { get; }
		bool IsInactive();
		/// <summary>
		/// Told when a player missile bounces off it.
		/// </summary>
		void AddMissileDeflectedLisetner(Action<IEnemyCraft> listener);
	}

	public interface IEnemyMissile : IEnemy
	{
		EnemyMissileLaunchType EnemyMissileLaunchType { get; }
		EnemyMissileType MissileType { get; }
		bool EngineFiring { get; }
		/// <summary>
		/// Its launcher could not be seen when it fired.
		/// </summary>
		bool SelfLaunched { get; }
		void AddBombMissedTargetListener(Action<IEnemyMissile> listener);
	}

	public interface IPlayerCraft : IGameObject
	{
		PlayerCraftType PlayerCraftType { get; }
		PlayerCraftData PlayerCraftData { get; }
		PlayerCraftPosition PlayerCraftPosition { get; }
		IPlayerWeapon Weapon1 { get; }
		IPlayerWeapon Weapon2 { get; }
		int HitPoints { get; }
		bool IsDead { get; }
		/// <summary>
		/// Hit by an EMP a short while ago: its weapons cannot fire.
		/// </summary>
		bool Disabled { get; }
		bool Ability1Unlocked { get; }
		bool Ability2Unlocked { get; }
		bool IsSecondaryShip { get; }
		bool FlipHelpPointer { get; }
		ShipHelpPlacement ShipHelpPlacement { get; }
		float TurnTiltAmount { get; }
		iVector2 Bounds { get; }
		bool DisableWake { get; }
		bool IsNPC();
		void AddHitByEMPListener(Action listener);
	}

	public interface IPlayerWeapon
	{
		IPlayerCraft Parent { get; }
		WeaponType WeaponType { get; }
		WeaponData WeaponData { get; }
		Vector2 Position { get; }
		Vector2 Forward { get; }
		int NumRounds { get; }
		int TotalRounds { get; }
		/// <summary>
		/// Share of the round's reload still to go: 1 just after firing, 0 when full.
		/// </summary>
		float NormalizedReloadTime { get; }
		/// <summary>
		/// A salvo or a defence burst is under way.
		/// </summary>
		bool IsFiring { get; }
		/// <summary>
		/// Radius of the damage its projectiles do now.
		/// </summary>
		float DamageRadius { get; }
		bool DoubleDamageActivated { get; }
		bool DoubleReloadActivated { get; }
		bool ExpandedAOEActivated { get; }
		bool AimIndicatorEnemyActivated { get; }
		bool AimIndicatorMissilesActivated { get; }
		bool DefenceAbilityActivated { get; }
		float GetWeaponScale();
		FireAtPositionResult CanFire(Vector2 position);
		/// <summary>
		/// Fires a round at the point: Fired, or why it could not.
		/// </summary>
		FireAtPositionResult FireAtPosition(Vector2 position);
		void AddOnCIWSAbouttoFireListeners(Action<IPlayerWeapon, IEnemy> listener);
		void AddOnCIWSFiredListener(Action<IPlayerWeapon, List<IEnemy>> listener);
	}

	public interface IPlayerProjectile : IGameObject
	{
		WeaponData WeaponData { get; }
		IPlayerWeapon ParentWeapon { get; }
		/// <summary>
		/// Its place in its salvo, from 0.
		/// </summary>
		int SalvoCount { get; }
		bool DoubleDamage { get; }
		bool ExpandedAOE { get; }
		bool HitEnemy { get; }
		bool AtDestination { get; }
		Vector2 Destination { get; }
		float DamageRadius { get; }
		IGameObject ToGameObject();
		void AddOnAircraftAbouttoFire(Action<IPlayerProjectile, IEnemy> listener);
		void RemoveAircraftAbouttoFire(Action<IPlayerProjectile, IEnemy> listener);
	}
}
