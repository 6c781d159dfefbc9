/*
 * The player's ships, their weapons and the projectiles those weapons fire. World updates each
 * ship once a step; the ship switches its special abilities on or off by game time, then updates
 * its two weapons. A weapon counts rounds and reload time, lets a salvo's projectiles out over
 * later steps through WorldObjects.Add, and a defence weapon picks an enemy missile and damages it
 * after a delay. A projectile flies to its destination, then either bursts once or, for an
 * aircraft, keeps attacking enemy craft until its stay runs out. Abilities are copied into each
 * projectile when it is made, so a later switch leaves projectiles already out unchanged.
 */
using System;
using System.Collections.Generic;

namespace BattleGroupModel
{
	/// <summary>
	/// One of the player's ships. It keeps its place; the world moves past it. An unlocked special
	/// ability turns on by itself, AbilityFirst seconds into the battle (the second one AbilityStagger
	/// later), for AbilityDuration seconds of every AbilityInterval, on the weapon of the same number.
	/// </summary>
	internal class PlayerCraft : WorldObject, IPlayerCraft
	{
		/// <summary>
		/// All in seconds of game time. Ability 1 is on from 10 to 20, 40 to 50 and so on; ability
		/// 2 from 25 to 35, 55 to 65.
		/// </summary>
		const float AbilityFirst = 10, AbilityStagger = 15, AbilityInterval = 30, AbilityDuration = 10, EmpTime = 5;

		readonly PlayerWeapon weapon1, weapon2;
		/// <summary>
		/// Last state of each ability, so UpdateAbility acts only when it changes.
		/// </summary>
		readonly bool[] abilityOn = new bool[2];
		/// <summary>
		/// Starts below any game time, so the ship is not disabled at the start.
		/// </summary>
		float disabledUntil = -1;
		event Action hitByEmp;

		public PlayerCraftData PlayerCraftData { get; private set; }
		public PlayerCraftPosition PlayerCraftPosition { get; private set; }
		public int HitPoints { get; private set; }
		public bool Ability1Unlocked { get; private set; }
		public bool Ability2Unlocked { get; private set; }

		internal PlayerCraft(World world, PlayerCraftData data, PlayerCraftPosition position, Vector2 at, bool ability1, bool ability2)
		{
			this.world = world;
			PlayerCraftData = data;
			PlayerCraftPosition = position;
			Position = LastPosition = at;
			Vector2 movement = world.Level.WorldMovement;
			// Faces the way the level moves; a level with no movement gives +X.
			Forward = movement.MagnitudeSquared() > 0 ? movement.Normalize() : new Vector2(1, 0);
			HitPoints = data.HullStrength;
			Ability1Unlocked = ability1;
			Ability2Unlocked = ability2;
			weapon1 = new PlayerWeapon(world, this, world.GetWeaponData(data.Weapon1), data.Weapon1Position, data.Weapon1Ammo);
			weapon2 = new PlayerWeapon(world, this, world.GetWeaponData(data.Weapon2), data.Weapon2Position, data.Weapon2Ammo);
		}

		public PlayerCraftType PlayerCraftType { get { return PlayerCraftData.PlayerCraftType; } }
		public IPlayerWeapon Weapon1 { get { return weapon1; } }
		public IPlayerWeapon Weapon2 { get { return weapon2; } }
		public bool IsDead { get { return HitPoints <= 0; } }
		public bool Disabled { get { return world.GameTime < disabledUntil; } }
		public bool IsSecondaryShip { get { return PlayerCraftPosition == PlayerCraftPosition.Secondary; } }
		public bool FlipHelpPointer { get { return IsSecondaryShip; } }
		public ShipHelpPlacement ShipHelpPlacement { get { return PlayerCraftData.ShipHelpPlacement; } }
		public float TurnTiltAmount { get { return 0; } }
		public iVector2 Bounds { get { return PlayerCraftData.Bounds; } }
		public bool DisableWake { get { return PlayerCraftData.DisableWake; } }

		/// <summary>
		/// An escort the player protects but does not command.
		/// </summary>
		public bool IsNPC()
		{
			return PlayerCraftPosition == PlayerCraftPosition.Escort;
		}

		public void AddHitByEMPListener(Action listener)
		{
			hitByEmp += listener;
		}

		internal bool HasAbility(SpecialAbility ability)
		{
			// A removed ship counts as having no ability, for its own Damage and for
			// WorldObjects.AbilityActive. A weapon holds at most one ability, and only while it is
			// on.
			return !Removed && (weapon1.Ability == ability || weapon2.Ability == ability);
		}

		/// <summary>
		/// A hit; GodMode and NoDamage make it harmless, and ECM turns away guided missiles.
		/// </summary>
		internal void Damage(int amount, Vector2 origin, bool guided, bool emp)
		{
			// ECM zeroes only guided hits; NoDamage zeroes all of them, from either weapon.
			if (GameWorld.GodMode || HasAbility(SpecialAbility.NoDamage) || (guided && HasAbility(SpecialAbility.ECM)))
			{
				amount = 0;
			}

			// Clamped so hit points never go below 0.
			HitPoints = Math.Max(0, HitPoints - amount);
			// Only an EMP hit that does damage disables; a second one restarts the five seconds
			// from now.
			if (emp && amount > 0)
			{
				disabledUntil = world.GameTime + EmpTime;
				if (hitByEmp != null) hitByEmp();
			}
			// Listeners are told even of a hit made harmless, with amount 0.
			RaiseDamaged(amount, origin);
			// A sunk ship is flagged here; World takes it out after this step's updates.
			Removed = IsDead;
		}

		internal override void Update(float deltaTime)
		{
			LastPosition = Position;
			UpdateAbility(0, Ability1Unlocked, PlayerCraftData.SpecialAbility1, weapon1);
			UpdateAbility(1, Ability2Unlocked, PlayerCraftData.SpecialAbility2, weapon2);
			weapon1.Update(deltaTime);
			weapon2.Update(deltaTime);
		}

		void UpdateAbility(int index, bool unlocked, SpecialAbility ability, PlayerWeapon weapon)
		{
			// Example for index 1 at GameTime 30: since = 30 - 10 - 15 = 5, and 5 % 30 = 5 < 10,
			// so on; at GameTime 36, since is 11 and it turns off.
			float since = world.GameTime - AbilityFirst - index * AbilityStagger;
			bool on = unlocked && since >= 0 && since % AbilityInterval < AbilityDuration;
			if (on == abilityOn[index]) return;

			abilityOn[index] = on;
			weapon.Ability = on ? ability : (SpecialAbility?)null;
			if (on && ability == SpecialAbility.DamageControl)
			{
				// DamageControl repairs the hull in full each time it switches on, not while it
				// stays on.
				HitPoints = PlayerCraftData.HullStrength;
			}
			world.WorldObjects.RaisePowerup(on, weapon, ability);
		}
	}

	/// <summary>
	/// A ship's weapon. A fired round reloads in ReloadTime, one round after another; a defence gun
	/// also fires by itself at the nearest enemy missile within its range, which it hits DefenceDelay
	/// later if the missile is still in range.
	/// </summary>
	internal class PlayerWeapon : IPlayerWeapon
	{
		/// <summary>
		/// Seconds between choosing a missile and hitting it.
		/// </summary>
		const float DefenceDelay = 0.5f;

		readonly World world;
		readonly PlayerCraft parent;
		readonly iVector2 offset;
		/// <summary>
		/// reloadLeft: seconds until the round being reloaded is back, 0 when full; salvoTimer:
		/// seconds until the next projectile of the salvo.
		/// </summary>
		float reloadLeft, salvoTimer, defenceTimer;
		int salvoLeft, salvoIndex;
		Vector2 salvoTarget;
		EnemyMissile defenceTarget;
		event Action<IPlayerWeapon, IEnemy> ciwsAboutToFire;
		event Action<IPlayerWeapon, List<IEnemy>> ciwsFired;
		/// <summary>
		/// Set by PlayerCraft.UpdateAbility while this weapon's ability is on, null otherwise.
		/// </summary>
		internal SpecialAbility? Ability;

		public WeaponData WeaponData { get; private set; }
		public Vector2 Forward { get; private set; }
		public int NumRounds { get; private set; }
		public int TotalRounds { get; private set; }
		public bool IsFiring { get; private set; }

		internal PlayerWeapon(World world, PlayerCraft parent, WeaponData data, iVector2 offset, int rounds)
		{
			this.world = world;
			this.parent = parent;
			this.offset = offset;
			WeaponData = data;
			Forward = parent.Forward;
			NumRounds = TotalRounds = rounds;
		}

		public IPlayerCraft Parent { get { return parent; } }
		public WeaponType WeaponType { get { return WeaponData.WeaponType; } }
		public Vector2 Position { get { return parent.Position + offset; } }
		/// <summary>
		/// Example: ReloadTime 4 and 1 second left gives 0.25.
		/// </summary>
		public float NormalizedReloadTime { get { return reloadLeft / WeaponData.ReloadTime; } }
		public float DamageRadius { get { return WeaponData.Radius * (ExpandedAOEActivated ? 2 : 1); } }
		public bool DoubleDamageActivated { get { return Ability == SpecialAbility.DoubleDamage; } }
		public bool DoubleReloadActivated { get { return Ability == SpecialAbility.QuickLoad; } }
		public bool ExpandedAOEActivated { get { return Ability == SpecialAbility.ExpandedAOE; } }
		public bool AimIndicatorEnemyActivated { get { return Ability == SpecialAbility.AimIndicatorEnemy; } }
		public bool AimIndicatorMissilesActivated { get { return Ability == SpecialAbility.AimIndicatorMissiles; } }
		public bool DefenceAbilityActivated
		{
			get { return Ability == SpecialAbility.ECM || Ability == SpecialAbility.NoDamage || Ability == SpecialAbility.DamageControl; }
		}

		public float GetWeaponScale()
		{
			return WeaponData.TurretSize;
		}

		public void AddOnCIWSAbouttoFireListeners(Action<IPlayerWeapon, IEnemy> listener)
		{
			ciwsAboutToFire += listener;
		}

		public void AddOnCIWSFiredListener(Action<IPlayerWeapon, List<IEnemy>> listener)
		{
			ciwsFired += listener;
		}

		public FireAtPositionResult CanFire(Vector2 position)
		{
			// The order of the checks decides which reason is given when several apply.
			if (parent.IsDead || parent.Disabled) return FireAtPositionResult.Disabled;
			if (IsFiring) return FireAtPositionResult.Firing;
			if (NumRounds == 0) return FireAtPositionResult.NoAmmo;
			// A Range of 0 or less means no limit.
			if (WeaponData.Range > 0 && (position - Position).Magnitude() > WeaponData.Range) return FireAtPositionResult.OutOfRange;
			return FireAtPositionResult.Ok;
		}

		/// <summary>
		/// Fires a round: Salvo projectiles (twice as many under TwinFire), the first one at once.
		/// </summary>
		public FireAtPositionResult FireAtPosition(Vector2 position)
		{
			FireAtPositionResult result = CanFire(position);
			if (result != FireAtPositionResult.Ok) return result;

			UseRound();
			Forward = (position - Position).Normalize();
			salvoTarget = position;
			salvoIndex = 0;
			// Example: Salvo 3 under TwinFire gives 6 projectiles; a Salvo of 0 still gives one.
			salvoLeft = Math.Max(1, WeaponData.Salvo) * (Ability == SpecialAbility.TwinFire ? 2 : 1);
			salvoTimer = 0;
			// salvoTimer is 0, so the first projectile leaves in this call; with a SalvoDelay of 0
			// the whole salvo does.
			UpdateSalvo(0);
			return FireAtPositionResult.Fired;
		}

		void UseRound()
		{
			NumRounds--;
			// Rounds reload one after another, so firing while one reloads does not restart its
			// time.
			if (reloadLeft <= 0) reloadLeft = WeaponData.ReloadTime;
		}

		internal void Update(float deltaTime)
		{
			if (NumRounds < TotalRounds)
			{
				// QuickLoad makes time count double. Any time past 0 is not carried over to the
				// next round.
				reloadLeft -= deltaTime * (DoubleReloadActivated ? 2 : 1);
				if (reloadLeft <= 0)
				{
					NumRounds++;
					reloadLeft = NumRounds < TotalRounds ? WeaponData.ReloadTime : 0;
				}
			}

			// One thing at a time: a salvo under way, then a pending defence shot, and only then a
			// search for a new missile.
			if (salvoLeft > 0)
			{
				UpdateSalvo(deltaTime);
			}
			else if (defenceTarget != null)
			{
				UpdateDefence(deltaTime);
			}
			else if (WeaponData.Defence && NumRounds > 0 && !parent.Disabled)
			{
				LookForMissile();
			}
		}

		void UpdateSalvo(float deltaTime)
		{
			salvoTimer -= deltaTime;
			// A loop, so a long step lets out every projectile that is due, and adding SalvoDelay
			// keeps their spacing steady.
			while (salvoLeft > 0 && salvoTimer <= 0)
			{
				world.WorldObjects.Add(new PlayerProjectile(world, this, salvoTarget, salvoIndex++));
				salvoLeft--;
				salvoTimer += WeaponData.SalvoDelay;
			}
			// While true, CanFire answers Firing.
			IsFiring = salvoLeft > 0;
		}

		void LookForMissile()
		{
			// Nearest first, so the target is the nearest missile in range; its round is used now,
			// before the shot lands.
			List<EnemyMissile> missiles = world.WorldObjects.EnemiesNear<EnemyMissile>(Position, WeaponData.Range);
			if (missiles.Count == 0) return;

			defenceTarget = missiles[0];
			defenceTimer = DefenceDelay;
			IsFiring = true;
			UseRound();
			Forward = (defenceTarget.Position - Position).Normalize();
			if (ciwsAboutToFire != null) ciwsAboutToFire(this, defenceTarget);
		}

		void UpdateDefence(float deltaTime)
		{
			defenceTimer -= deltaTime;
			if (defenceTimer > 0) return;

			List<IEnemy> hit = new List<IEnemy>();
			// The missile is hit only if it is still there and within Range of the gun, here
			// without its HitRadius; otherwise listeners get an empty list.
			if (!defenceTarget.Removed && (defenceTarget.Position - Position).Magnitude() <= WeaponData.Range)
			{
				defenceTarget.Damage(WeaponData.Damage, Position);
				hit.Add(defenceTarget);
			}
			// Cleared so the next Update may search again.
			defenceTarget = null;
			IsFiring = false;
			if (ciwsFired != null) ciwsFired(this, hit);
		}
	}

	/// <summary>
	/// A shell or missile flies to its destination and bursts there; an aircraft flies there, stays
	/// for its weapon's Duration and attacks the nearest enemy craft within its radius every
	/// AttackInterval seconds.
	/// </summary>
	internal class PlayerProjectile : WorldObject, IPlayerProjectile
	{
		/// <summary>
		/// Seconds between an aircraft's attacks.
		/// </summary>
		const float AttackInterval = 1;

		readonly PlayerWeapon weapon;
		/// <summary>
		/// attackTimer starts at 0, so an aircraft attacks on the step it arrives.
		/// </summary>
		float stayLeft, attackTimer;
		event Action<IPlayerProjectile, IEnemy> aircraftAboutToFire;

		public Vector2 Destination { get; private set; }
		public int SalvoCount { get; private set; }
		public bool DoubleDamage { get; private set; }
		public bool ExpandedAOE { get; private set; }
		public float DamageRadius { get; private set; }
		public bool HitEnemy { get; private set; }
		public bool AtDestination { get; private set; }

		internal PlayerProjectile(World world, PlayerWeapon weapon, Vector2 destination, int salvoCount)
		{
			this.world = world;
			this.weapon = weapon;
			Destination = destination;
			SalvoCount = salvoCount;
			DoubleDamage = weapon.DoubleDamageActivated;
			ExpandedAOE = weapon.ExpandedAOEActivated;
			DamageRadius = weapon.DamageRadius;
			Position = LastPosition = weapon.Position;
			Forward = (destination - Position).Normalize();
			// Velocity is for the views; Update moves by Forward and Speed itself.
			Velocity = Forward * WeaponData.Speed;
			// For aircraft this counts down only after arrival, since the flight returns early
			// each step.
			stayLeft = WeaponData.Duration;
		}

		public WeaponData WeaponData { get { return weapon.WeaponData; } }
		public IPlayerWeapon ParentWeapon { get { return weapon; } }

		public IGameObject ToGameObject()
		{
			return this;
		}

		public void AddOnAircraftAbouttoFire(Action<IPlayerProjectile, IEnemy> listener)
		{
			aircraftAboutToFire += listener;
		}

		public void RemoveAircraftAbouttoFire(Action<IPlayerProjectile, IEnemy> listener)
		{
			aircraftAboutToFire -= listener;
		}

		internal override void Update(float deltaTime)
		{
			LastPosition = Position;
			if (!AtDestination)
			{
				float step = WeaponData.Speed * deltaTime;
				// Moves a full step while farther than one step, else lands on the destination so
				// it never overshoots.
				if ((Destination - Position).Magnitude() > step)
				{
					Position += Forward * step;
					return;
				}

				Position = Destination;
				Velocity = new Vector2();
				AtDestination = true;
				// Shells and missiles burst and are flagged for removal on the step they arrive.
				if (!WeaponData.IsAircraft())
				{
					Burst();
					Removed = true;
					return;
				}
			}

			attackTimer -= deltaTime;
			if (attackTimer <= 0)
			{
				attackTimer = AttackInterval;
				// Around the destination, enemy craft only, nearest first; one target per attack.
				List<EnemyCraft> near = world.WorldObjects.EnemiesNear<EnemyCraft>(Destination, DamageRadius);
				if (near.Count > 0)
				{
					if (aircraftAboutToFire != null) aircraftAboutToFire(this, near[0]);
					Hit(near[0]);
				}
			}

			stayLeft -= deltaTime;
			Removed = stayLeft <= 0;
		}

		void Burst()
		{
			List<Enemy> near = world.WorldObjects.EnemiesNear<Enemy>(Position, DamageRadius);
			// Direct keeps only the nearest enemy in the radius; Area hits them all.
			if (WeaponData.WeaponRadius == WeaponDamageRadius.Direct && near.Count > 1)
			{
				near.RemoveRange(1, near.Count - 1);
			}
			near.ForEach(Hit);
		}

		void Hit(Enemy enemy)
		{
			EnemyCraft craft = enemy as EnemyCraft;
			// A heavy helicopter turns away missile weapons: no damage, and HitEnemy stays false.
			if (craft != null && craft.EnemyType == EnemyType.HeavyHelicopter && WeaponData.IsMissile())
			{
				craft.Deflect();
				return;
			}
			HitEnemy = true;
			// Double damage doubles the weapon's Damage; the hit comes from the projectile's
			// position.
			enemy.Damage(WeaponData.Damage * (DoubleDamage ? 2 : 1), Position);
		}
	}
}
