/*
 * Base view for player projectiles bound to an IPlayerProjectile model. After the base setup, Init
 * takes the shared game world and radio chatter and syncs from the model. It then plays launch
 * effects and sounds by weapon kind, and picks a material and smoke colour from the image type and
 * the DoubleDamage or ExpandedAOE boosts. Kill places the view at the model's final position and
 * spawns the matching explosion or gun impact before the base cleanup.
 */
using UnityEngine;

public class PlayerProjectileView : GameObjectView<BattleGroupModel.IPlayerProjectile>
{
	public PoolObject GunSmoke;
	public PoolObject BigGun;
	public PoolObject FlakPrefab;
	public PoolObject BackBlast;

	public Material LargeMissile;
	public Material LargeBullet;
	public Material MediumBullet;
	public Material IowaBullet;
	public Material Missile;
	public Material LargeMissileSpecial;
	public Material MissileSpecial;

	private RadioChatter radioChatter;
	protected GameWorldView gameWorld;
	public Transform smokeTrail;

	public override RenderLayer RenderLayer
	{
		get { return RenderLayer.Missiles; }
	}

	public override void Init()
	{
		base.Init();
		// gameWorld must be set before UpdateFromModel and the effects below, which spawn through
		// its pool; subclasses read it as well.
		gameWorld = GameWorldView.GameWorldStatic;
		radioChatter = GameWorldView.RadioChatterStatic;

		UpdateFromModel();

		if (Model.WeaponData.IsMissile())
		{
			PlayBackBlast();
			AudioHelper.PlayMissileLaunch(gameObject);
		}
		else if (Model.WeaponData.IsGun())
		{
			if (Model.WeaponData.WeaponType == BattleGroupModel.WeaponType.Iowa)
			{
				if (BigGun != null)
				{
					gameWorld.InstantiateFromPool(BigGun, transform.position + Vector3.back * 5, transform.rotation);
				}
				// Only play this on the first shot. 
				if (Model.SalvoCount == 0 && Model.ParentWeapon.Parent.Weapon1 == Model.ParentWeapon)
				{
					AudioHelper.PlayIowaGunShot(transform.position);
				}
			}
			else
			{
				if (GunSmoke != null)
				{
					gameWorld.InstantiateFromPool(GunSmoke, transform.position + Vector3.back * 5, transform.rotation);
				}

				AudioHelper.PlayNavalGunShot(gameObject, Model.WeaponData.WeaponType);
			}
		}

		if (radioChatter != null)
		{
			radioChatter.MissileFired();
		}

		if (Model.WeaponData.ProjectileImageType == BattleGroupModel.ProjectileImageType.LargeMissile)
		{
			if (Model.DoubleDamage || Model.ExpandedAOE)
			{
				// Either boost, double damage or expanded area, swaps in the special material.
				renderer.material = LargeMissileSpecial;
			}
			else
			{
				renderer.material = LargeMissile;
			}
		}
		else if (Model.WeaponData.ProjectileImageType == BattleGroupModel.ProjectileImageType.MediumMissile)
		{
			if (renderer != null)
			{
				if (Model.DoubleDamage || Model.ExpandedAOE)
				{
					renderer.material = MissileSpecial;
				}
				else
				{
					renderer.material = Missile;
				}
			}
		}
		else if (Model.WeaponData.ProjectileImageType == BattleGroupModel.ProjectileImageType.LargeBullet)
		{
			renderer.material = LargeBullet;
		}
		else if (Model.WeaponData.ProjectileImageType == BattleGroupModel.ProjectileImageType.MediumBullet)
		{
			renderer.material = MediumBullet;
		}
		else if (Model.WeaponData.ProjectileImageType == BattleGroupModel.ProjectileImageType.IowaBullet)
		{
			renderer.material = IowaBullet;
		}

		// After the material is swapped, an attached SetRenderQueue is asked to apply its queue
		// again.
		SetRenderQueue setRenderQueue = GetComponent<SetRenderQueue>();
		if (setRenderQueue != null)
		{
			setRenderQueue.UpdateRenderQueue();
		}

		if (smokeTrail != null)
		{
			if (Model.DoubleDamage || Model.ExpandedAOE)
			{
				smokeTrail.renderer.material.color = Color.yellow;
			}
			else
			{
				smokeTrail.renderer.material.color = Color.white;
			}
		}
	}

	public PoolObject ExplosionMissileDouble;
	/// <summary>
	/// Runs the base selection first so that the ExpandedAOE override below takes precedence.
	/// </summary>
	protected override void SetpExplosions()
	{
		base.SetpExplosions();

		// If expanded AOE missiles enabled, set the correct explosions for the bigger damage area. 
		if (Model.ExpandedAOE)
		{
			ExplosionPrefabReal = ExplosionMissileDouble;
			ExplosionDirectPrefabReal = ExplosionMissileDouble;
		}
	}

	private void PlayBackBlast()
	{
		if (QualityHelper.IsMediumQuality())
		{
			return;
		}

		if (BackBlast != null)
		{
			gameWorld.InstantiateFromPool(BackBlast, transform.position + Vector3.back * 5, transform.rotation);
		}
	}

	public void Start()
	{
	}

	public void Update()
	{
	}

	internal override void UpdateFromModel()
	{
		base.UpdateFromModel();
	}

	public override void Kill()
	{
		// Unless the projectile is stationary, the view is snapped to the model's last position at
		// its layer depth, so the explosion spawns where the projectile ended.
		if (NotMoving() == false)
		{
			transform.position = Model.Position.ToVector3Pos(GetZFromLayer(RenderLayer));
		}

		if (Model.WeaponData.IsMissile())
		{
			// The trail is detached before base.Kill so it can outlive the projectile.
			// ReattachToParent receives the old parent and 1, and the trail must carry that
			// component.
			KeepSmokeTrailAlive();

			// Hits use a direct or an area explosion depending on the weapon radius; misses use
			// the missed-target explosion.
			if (Model.HitEnemy)
			{
				if (Model.WeaponData.WeaponRadius == BattleGroupModel.WeaponDamageRadius.Direct)
				{
					SpawnExplosion(HitType.Direct);
				}
				else
				{
					SpawnExplosion(HitType.HitExplsion);
				}
			}
			else
			{
				SpawnExplosion(HitType.MissedTarget, true);
			}
		}
		else if (Model.WeaponData.IsGun())
		{
			GunImpact();
		}

		base.Kill();
	}

	private void GunImpact()
	{
		// Rounds that left the play area produce no impact. Flak rounds burst with FlakPrefab
		// instead of the normal hit sound and explosion.
		if (Model.WentOutOfBounds)
		{
			return;
		}

		if (Model.WeaponData.WeaponDetonation == BattleGroupModel.WeaponDetonation.Flak)
		{
			SpawnFlakExplosion();
			return;
		}
		AudioHelper.PlayHitGunImpact(transform.position);
		SpawnExplosion(HitType.Direct, true);
	}

	private void SpawnFlakExplosion()
	{
		if (Model.WentOutOfBounds || FlakPrefab == null)
		{
			return;
		}

		gameWorld.InstantiateFromPool(FlakPrefab, transform.position, Quaternion.identity);
	}

	private void KeepSmokeTrailAlive()
	{
		if (smokeTrail != null)
		{
			ReattachToParent attachToParent = smokeTrail.GetComponent<ReattachToParent>();
			attachToParent.Reattach(smokeTrail.parent, 1);
			smokeTrail.parent = null;
		}
	}
}
