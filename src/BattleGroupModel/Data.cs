using System.Collections.Generic;

namespace BattleGroupModel
{
	/// <summary>
	/// A ship the player can sail (Resources/Ships.json holds one per PlayerCraftType but NONE).
	/// Unlocked, Purchased, Cost, AbilityCost (points for each of its two abilities) and UnlockedBy
	/// (the level whose win unlocks it) are for the save game.
	/// </summary>
	public class PlayerCraftData
	{
		public PlayerCraftType PlayerCraftType;
		public int HullStrength;
		/// <summary>
		/// Full width and height of the hull.
		/// </summary>
		public iVector2 Bounds;
		public WeaponType Weapon1;
		public WeaponType Weapon2;
		public int Weapon1Ammo;
		public int Weapon2Ammo;
		/// <summary>
		/// Turret offsets from the ship's middle.
		/// </summary>
		public iVector2 Weapon1Position;
		public iVector2 Weapon2Position;
		public SpecialAbility SpecialAbility1;
		public SpecialAbility SpecialAbility2;
		public ShipLengthType ShipLengthType;
		public ShipHelpPlacement ShipHelpPlacement;
		public bool HasNavigationLights;
		public bool DisableWake;
		public float ImageYFraction;
		public string AttachmentName;
		public iVector2 AttachmentPosition;
		public bool AttachmentHideOnFire;
		public string Attachment2Name;
		public iVector2 Attachment2Position;
		public bool Attachment2HideOnFire;
		public string Attachment3Name;
		public iVector2 Attachment3Position;
		public bool Unlocked;
		public bool Purchased;
		public int Cost;
		public int AbilityCost;
		public string UnlockedBy;
	}

	/// <summary>
	/// A player weapon (Resources/Weapons.json). Each round fires Salvo projectiles, SalvoDelay apart;
	/// a round reloads in ReloadTime. Range 0 reaches anywhere.
	/// </summary>
	public class WeaponData
	{
		public WeaponType WeaponType;
		public ProjectileImageType ProjectileImageType;
		public WeaponDamageRadius WeaponRadius;
		public WeaponDetonation WeaponDetonation;
		/// <summary>
		/// Also shoots by itself at enemy missiles that come within Range.
		/// </summary>
		public bool Defence;
		public int Damage;
		public float Radius;
		public float Speed;
		public float Range;
		public float ReloadTime;
		public int Salvo;
		public float SalvoDelay;
		/// <summary>
		/// Aircraft: seconds they stay over their destination.
		/// </summary>
		public float Duration;
		public float TurretSize;

		public bool IsDefenceGun()
		{
			return Defence;
		}

		public bool IsGun()
		{
			return ProjectileImageType >= ProjectileImageType.MediumBullet && ProjectileImageType <= ProjectileImageType.IowaBullet;
		}

		public bool IsMissile()
		{
			return ProjectileImageType == ProjectileImageType.MediumMissile || ProjectileImageType == ProjectileImageType.LargeMissile;
		}

		public bool IsAircraft()
		{
			return WeaponType == WeaponType.Helicopter || WeaponType == WeaponType.Jets;
		}
	}

	/// <summary>
	/// An enemy kind (Resources/Enemies.json). It fires Weapon every ReloadTime (0: unarmed) while on
	/// screen and within Range of its target (0: any distance).
	/// </summary>
	public class EnemyData
	{
		public EnemyType EnemyType;
		public Category Category;
		public bool IsAirplane;
		public bool IsLargePlane;
		public bool IsBuilding;
		public bool IsBoss;
		/// <summary>
		/// Shows its secondary look for a while after each shot.
		/// </summary>
		public bool SecondaryMode;
		public int HitPoints;
		public int Points;
		public float Speed;
		/// <summary>
		/// Degrees per second; 0 turns at once.
		/// </summary>
		public float TurnRate;
		public float DamageRadius;
		public float Size;
		public float Range;
		public EnemyMissileLaunchType Weapon;
		public float ReloadTime;
		public float MissileSpeed;
		public int MissileDamage;
		/// <summary>
		/// Bombs land up to this far from where they were aimed.
		/// </summary>
		public float Spread;
		/// <summary>
		/// Its hits disable the ship for a while.
		/// </summary>
		public bool Emp;
		public float ShowAimpointHelperTime;
		public bool StopAndFireAtFinalDestination;
		public string AttachmentName;
		public iVector2 AttachmentPosition;
		public iVector2 TurretPosition;
		public float TurretSize;
		public bool TurretVisibleInSecondaryOnly;
		public iVector2 WingtipOffset;
	}

	/// <summary>
	/// One enemy of a level: it appears at SpawnTime and Position, follows its Waypoints, or with none
	/// heads for its Target ship; it stays still for InactiveTime after appearing.
	/// </summary>
	public class EnemySpawn
	{
		public EnemyType EnemyType;
		public float SpawnTime;
		public Vector2 Position;
		public List<Vector2> Waypoints = new List<Vector2>();
		public PlayerCraftPosition Target;
		public string ReplaceWithStationaryOnDeath;
		public float? ShowAimpointHelperTime;
		public float InactiveTime;
	}

	/// <summary>
	/// Scenery of a level, the prefab "Stationary/Name"; Position is in level space, where the fleet
	/// starts at 0,0 and moves by the level's WorldMovement.
	/// </summary>
	public class StationaryObjectSpawn
	{
		public string Name;
		public float SpawnTime;
		public Vector2 Position;
		public float Rotation;
		public float Size;
		public float SizeY;
		public int DrawOrder;
		public bool RandomMovement;

		public float GetSizeX()
		{
			return Size;
		}

		public float GetSizeY()
		{
			return SizeY == 0 ? Size : SizeY;
		}
	}

	public class ConversationSection
	{
		public bool Top;
		public ConversationImageCharacter Character;
		public string Text;
		public string AudioFileName;
	}

	public class Conversation
	{
		public float Time;
		public List<ConversationSection> Sections = new List<ConversationSection>();
	}

	/// <summary>
	/// A level (Resources/Levels/NAME.json).
	/// </summary>
	public class LevelData
	{
		/// <summary>
		/// Shown while the level loads.
		/// </summary>
		public string Hint;
		/// <summary>
		/// The conversations are patrol radio.
		/// </summary>
		public bool Patrol;
		public int MaxEnemies;
		/// <summary>
		/// The fleet's velocity; the scenery moves the other way.
		/// </summary>
		public Vector2 WorldMovement;
		public List<EnemySpawn> EnemySpawns = new List<EnemySpawn>();
		public List<StationaryObjectSpawn> StationaryObjects = new List<StationaryObjectSpawn>();
		public List<Conversation> Conversations = new List<Conversation>();
	}
}
