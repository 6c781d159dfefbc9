namespace BattleGroupModel
{
	/// <summary>
	/// Views index material lists by (int)EnemyType - 1, so None comes first.
	/// </summary>
	public enum EnemyType
	{
		None,
		SuicideRaft,
		Helicopter,
		HeavyHelicopter,
		Bomber,
		Buccaneer,
		BlackHawk,
		IK209Sub,
		RocketSilo,
		ArmoredTruck,
		IK194,
		IK195,
		IK196,
		IK221,
		IK222,
		IK213TurretTarget,
		IK217Turret,
		IK43Target,
		IK54TargetSoundless,
		InfluenceAntiLandTarget,
		InfluenceTargetDeletable,
		OilRig,
		OilRigTarget,
		TyphoonCommandVessel
	}

	public enum WeaponType
	{
		MkVIc,
		MkIXa,
		MkVIIc,
		MkXIa,
		MkXVa,
		MkXIXa,
		Dewar,
		Iowa,
		Gun,
		DefenseCIWS,
		Helicopter,
		Jets,
		TalwinLaser,
		TalwinSpitfire,
		TalwinLightning,
		TalwinHurricane,
		MultiDestroyer,
		Lancer,
		Sweeper,
		Frost,
		MiniFrost,
		Platinum,
		PlatinumExplosion,
		Phaser,
		WaveCannon,
		DoubleWaveCannon,
		MiniPhaser
	}

	public enum PlayerCraftType
	{
		NONE,
		vasper,
		Cyclone,
		Armidale,
		OliverHazardPerry,
		Invincible,
		DestroyerFletcher,
		Olympic
	}

	public enum SpecialAbility
	{
		QuickLoad,
		ECM,
		DamageControl,
		TwinFire,
		DoubleDamage,
		NoDamage,
		Subradar,
		ExpandedAOE,
		AimIndicatorEnemy,
		AimIndicatorMissiles
	}

	/// <summary>
	/// CanFire answers Ok (the same value as Success) or why not; a fire call answers Fired or why not.
	/// </summary>
	public enum FireAtPositionResult
	{
		Ok,
		Success = Ok,
		Fired,
		NoAmmo,
		Firing,
		OutOfRange,
		Disabled
	}

	public enum EnemyMissileLaunchType
	{
		Missile,
		AA,
		Bomb,
		Rocket_Brimstone,
		Rocket_RPG,
		Torpedo_Fast,
		Torpedo_Slow
	}

	/// <summary>
	/// The rocket kinds, which have their own look; None for every other missile.
	/// </summary>
	public enum EnemyMissileType
	{
		None,
		Rocket_Brimstone,
		Rocket_RPG
	}

	public enum EnemyCraftMode
	{
		Normal,
		Secondary,
		Closed
	}

	public enum Category
	{
		AntiShip,
		AntiSubmarine,
		AntiAir,
		AntiLand
	}

	public enum ShipLengthType
	{
		Normal,
		Large,
		PrimaryShipAndTanker
	}

	public enum PlayerCraftPosition
	{
		Primary,
		Secondary,
		Escort
	}

	public enum ShipHelpPlacement
	{
		AboveShip,
		BelowShip,
		FarAboveShip,
		FarBelowShip
	}

	public enum ProjectileImageType
	{
		None,
		MediumBullet,
		LargeBullet,
		IowaBullet,
		MediumMissile,
		LargeMissile
	}

	/// <summary>
	/// Area damages every enemy in the radius, Direct only the nearest one.
	/// </summary>
	public enum WeaponDamageRadius
	{
		Area,
		Direct
	}

	public enum WeaponDetonation
	{
		Impact,
		Flak
	}

	/// <summary>
	/// What an aim-indicator power-up covers.
	/// </summary>
	public enum GameObjectType
	{
		EnemyCraft,
		EnemyMissile
	}

	/// <summary>
	/// Index into the conversation pictures.
	/// </summary>
	public enum ConversationImageCharacter
	{
		Admiral,
		Captain,
		Pilot
	}

	public enum MedalType
	{
	}
}
