/*
 * Renders one enemy projectile (missile, AA, bomb, rocket or torpedo) from its model. Init plays a
 * launch sound picked by launch type, caches named child objects and runs a first UpdateFromModel
 * before base.Init places the object. Each UpdateFromModel swaps image and shadow materials by
 * type and age, toggles trails and wake, and spawns the close-range warning at most once while it
 * exists. Kill removes the warning, passes the trails to their ReattachToParent components, spawns
 * a secondary explosion and then runs the base Kill.
 */
using UnityEngine;

public class EnemyMissileView : GameObjectView<BattleGroupModel.IEnemyMissile>
{
	GameObject smokeTrail;
	GameObject engineTrail;
	public Material MissileOffMaterial;
	public Material MissileOnMaterial;
	public Material BombMaterial;
	public Material BombExtendedMaterial;
	public Material BombShadowMaterial;
	public Material BombShadowExtendedMaterial;
	public Material TorpedoMaterial;
	public Material RocketMaterial;
	public Material RPGMaterial;
	public GameObject MissileWarningPrefab;
	GameObject missileWarning;
	GameObject shadow;
	public ParticleEmitter WaterSplash;
	
	/// <summary>
	/// Seconds since Init, added to in Update. Bombs switch to their extended image and shadow
	/// materials once this passes 1.0, so a bomb at 1.2 s uses BombExtendedMaterial.
	/// </summary>
	float lifetime;
	
	GameObject torpedoWake;
	/// <summary>
	/// Set only by TurnOnTorpedoWake and never cleared here. It takes effect on the next
	/// UpdateFromModel, and only for torpedoes.
	/// </summary>
	bool torpedoWakeOn;
	
	GameObject image;
	
	GameWorldView gameWorld;

	public override RenderLayer RenderLayer
	{
		get
		{
			// The base class turns this layer into the z depth when positioning, so torpedoes and
			// other projectiles sit at different depths.
			return IsTorpedo() ? RenderLayer.TorpedoBubble : RenderLayer.Plane;
		}
	}

	public override void Init()
	{
		gameWorld = GameWorldView.GameWorldStatic;

		lifetime = 0.0f;
		
		// A launch type matching none of these branches plays no launch sound.
		if (Model.EnemyMissileLaunchType == BattleGroupModel.EnemyMissileLaunchType.Missile || Model.EnemyMissileLaunchType == BattleGroupModel.EnemyMissileLaunchType.AA)
		{
			AudioHelper.PlayEnemyMissileLaunch(gameObject);
		}
		else if (Model.EnemyMissileLaunchType == BattleGroupModel.EnemyMissileLaunchType.Bomb)
		{
			AudioHelper.PlayBombDrop(gameObject);
		}
		else if (Model.EnemyMissileLaunchType == BattleGroupModel.EnemyMissileLaunchType.Rocket_Brimstone ||
			Model.EnemyMissileLaunchType == BattleGroupModel.EnemyMissileLaunchType.Rocket_RPG)
		{
			AudioHelper.PlayRocketLaunch(gameObject);
		}
		else if (Model.EnemyMissileLaunchType == BattleGroupModel.EnemyMissileLaunchType.Torpedo_Fast ||
			Model.EnemyMissileLaunchType == BattleGroupModel.EnemyMissileLaunchType.Torpedo_Slow)
		{
			AudioHelper.PlayEnemyTorpedoLaunch(gameObject);
		}
		// Each child must exist on the prefab: FindChild returns null for a missing name, and
		// reading .gameObject from it throws.
		smokeTrail = transform.FindChild("SmokeTrail").gameObject;
		engineTrail = transform.FindChild("EngineTrail").gameObject;
		shadow = transform.FindChild("Shadow").gameObject;
		torpedoWake = transform.FindChild("TorpedoWake").gameObject;
		image = transform.FindChild("Image").gameObject;

		image.renderer.enabled = true;

		// The image, trails and orientation are set before base.Init moves the object to the model
		// position.
		UpdateFromModel();
		
		// The model passes the bomb to this listener, and a splash appears only when its launch
		// type is Bomb.
		Model.AddBombMissedTargetListener(BombMissedTarget);
		
		if (IsTorpedo())
		{
			animation.playAutomatically = true;
		}

		if (Model.SelfLaunched) 
		{
			AudioHelper.PlayRocketAppears(gameObject);	
		}

		// this should always be last
		base.Init();
	}

	bool IsTorpedo()
	{
		return Model.EnemyMissileLaunchType == BattleGroupModel.EnemyMissileLaunchType.Torpedo_Fast ||
			Model.EnemyMissileLaunchType == BattleGroupModel.EnemyMissileLaunchType.Torpedo_Slow;
	}

	public void TurnOnTorpedoWake()
	{
		torpedoWakeOn = true;
	}
	
	public void Start()
	{
	}
	
	void BombMissedTarget(BattleGroupModel.IEnemyMissile bomb)
	{
		// The splash goes at the bomb's model position with z -10.
		Vector3 position = VectorHelpers.ToVector3Pos(bomb.Position, -10.0f);
		
		if (bomb.EnemyMissileLaunchType == BattleGroupModel.EnemyMissileLaunchType.Bomb)
		{
			Instantiate(WaterSplash, position, Quaternion.identity);
			AudioHelper.PlayUnderExplosion(position);
		}
	}
	
	void Update()
	{
		lifetime += Time.deltaTime;
	}

	internal override void UpdateFromModel()
	{
		if (smokeTrail != null && engineTrail != null)
		{
			// Torpedoes never show the smoke trail, but every type's engine trail emits while
			// EngineFiring is true. Each value is written only when it differs.
			if (!IsTorpedo() && smokeTrail.active != Model.EngineFiring)
			{
				smokeTrail.active = Model.EngineFiring;
			}

			if (engineTrail.particleEmitter.emit != Model.EngineFiring)
			{
				engineTrail.particleEmitter.emit = Model.EngineFiring;
			}
		}
		
		// The material is reassigned on every update. SetRenderQueue, if present, is then asked to
		// refresh.
		image.renderer.material = GetMissileMaterial();
			
		SetRenderQueue setRQ = image.GetComponent<SetRenderQueue>();
		if (setRQ != null)
		{
			setRQ.UpdateRenderQueue();
		}
		
		Material shadowMaterial = GetShadowMaterial();
		// A null shadow material, which every non-bomb type gets, hides the shadow renderer.
		if (shadowMaterial == null)
		{
			shadow.renderer.enabled = false;
		}
		else
		{
			shadow.renderer.material = shadowMaterial;
			shadow.renderer.enabled = true;
			SetRenderQueue setRQ2 = shadow.GetComponent<SetRenderQueue>();
			if (setRQ2 != null)
			{
				setRQ2.UpdateRenderQueue();
			}
		}
		
		base.UpdateFromModel();
		
		CheckIfCloseToPlayer();

		// The wake appears only for a torpedo after TurnOnTorpedoWake.
		torpedoWake.active = IsTorpedo() && torpedoWakeOn;
		smokeTrail.active = !IsTorpedo() && Model.EngineFiring;

		// this should always be last
		PostUpdateFromModel();
	}
	
	void CheckIfCloseToPlayer()
	{
		// A warning that already exists blocks further spawns, so at most one hangs on the missile
		// at a time.
		if (!Model.IsCloseToPlayer || missileWarning != null)
		{
			return;
		}
		
		if (gameWorld.DEBUG_UIDisabled)
		{
			return;
		}
		
		// The warning is placed 5 units along Vector3.back and parented to the missile so it moves
		// with it.
		missileWarning = Instantiate(MissileWarningPrefab, transform.position + (Vector3.back * 5f), Quaternion.identity) as GameObject;
		missileWarning.transform.parent = transform;
		
		if (missileWarning.animation != null)
		{
			missileWarning.animation.Play();
		}
		
		AudioHelper.PlayWarningBeep(transform.position);
	}
	
	Material GetMissileMaterial()
	{
		// Rockets are matched by MissileType and everything else by launch type, so a rocket
		// material wins over any launch-type branch.
		if (Model.MissileType == BattleGroupModel.EnemyMissileType.Rocket_Brimstone)
		{
			return RocketMaterial;
		}
		else if (Model.MissileType == BattleGroupModel.EnemyMissileType.Rocket_RPG)
		{
			return RPGMaterial;
		}
		else if (Model.EnemyMissileLaunchType == BattleGroupModel.EnemyMissileLaunchType.Bomb)
		{
			if (lifetime > 1.0f)
			{
				return BombExtendedMaterial;
			}
			else
			{
				return BombMaterial;
			}
		}
		else if (Model.EnemyMissileLaunchType == BattleGroupModel.EnemyMissileLaunchType.Torpedo_Fast ||
			Model.EnemyMissileLaunchType == BattleGroupModel.EnemyMissileLaunchType.Torpedo_Slow)
		{
			return TorpedoMaterial;
		}
		else
		{
			// Missiles, AA and any other type switch between on and off materials as the engine
			// fires.
			return Model.EngineFiring ? MissileOnMaterial : MissileOffMaterial;
		}
	}
	
	Material GetShadowMaterial()
	{
		if (Model.EnemyMissileLaunchType == BattleGroupModel.EnemyMissileLaunchType.Bomb)
		{
			if (lifetime > 1.0f)
			{
				return BombShadowExtendedMaterial;
			}
			else
			{
				return BombShadowMaterial;
			}
		}
		else
		{
			return null;
		}
	}
	
	public override void Kill()
	{
		if (missileWarning != null)
		{
			Destroy(missileWarning);
		}		

		// Runs before base.Kill so the trails are handed on before the view is destroyed or
		// returned.
		KeepSmokeTrailAlive();		
		
		SpawnSecondaryExplosion(HitType.Explosion, true);
		base.Kill();
	}

	void KeepSmokeTrailAlive()
	{
		if (smokeTrail != null && engineTrail != null)
		{
			// Each trail's ReattachToParent is called with the trail's current parent and 1f.
			smokeTrail.GetComponent<ReattachToParent>().Reattach(smokeTrail.transform.parent, 1f);
			engineTrail.GetComponent<ReattachToParent>().Reattach(engineTrail.transform.parent, 1f);
		}
	}
}
