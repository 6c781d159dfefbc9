/*
 * Generic base for views driven by a game-object model. Init(destroyObject) stores an optional
 * callback and runs the virtual Init. That Init picks simple or full explosion prefabs by quality,
 * caches the shared world view and moves the transform to the model position.
 * UpdatePositionFromModel projects the model position forward by velocity times the world's time
 * since the last fixed update, with z taken from RenderLayer. Kill records the time and then
 * either destroys the GameObject or passes the view to the callback. The spawn helpers take
 * explosions from the world's pool and can attach a matching sound.
 */
using System;
using UnityEngine;

public class GameObjectView<T> : MonoBehaviour, IGameObjectView where T : BattleGroupModel.IGameObject
{
	public T Model { get; set; }
	
	/// <summary>
	/// The setter is private, so subclasses change the layer by overriding the getter, as
	/// EnemyMissileView does.
	/// </summary>
	public virtual RenderLayer RenderLayer { get; private set; }
	
	public PoolObject ExplosionPrefab;
	public PoolObject ExplosionDirectPrefab;
	public PoolObject SecondaryExplosionPrefab;
	public PoolObject ExplosionBitPrefab;
	public PoolObject SecondaryExplosionSplashPrefab;
	public PoolObject ExplosionPrefabSimple;
	public PoolObject ExplosionDirectPrefabSimple;
	public PoolObject SecondaryExplosionPrefabSimple;
	public PoolObject ExplosionBitPrefabSimple;
	public PoolObject SecondaryExplosionSplashSimple;
	
	/// <summary>
	/// Filled by SetpExplosions. The spawn helpers use only these fields, and a null one turns its
	/// helper into a no-op.
	/// </summary>
	protected PoolObject ExplosionPrefabReal;
	protected PoolObject ExplosionDirectPrefabReal;
	protected PoolObject SecondaryExplosionPrefabReal;
	protected PoolObject ExplosionBitPrefabReal;
	protected PoolObject SecondaryExplosionSplashPrefabReal;
	
	GameWorldView thisWorld;
	
	/// <summary>
	/// When null, Kill destroys the GameObject instead of calling this.
	/// </summary>
	Action<GameObjectView<T>> destroyObject;
	
	public float LastDestroyedTime { get; set; }
	
	public virtual void Init()
	{
		SetpExplosions();
		thisWorld = GameWorldView.GameWorldStatic;
		UpdatePositionFromModel(true);
	}
	
	protected virtual void SetpExplosions()
	{
		// Medium quality selects every Simple variant. Any other quality selects the full prefabs.
		bool useSimple = QualityHelper.IsMediumQuality();
		ExplosionPrefabReal = useSimple ? ExplosionPrefabSimple : ExplosionPrefab;
		ExplosionDirectPrefabReal = useSimple ? ExplosionDirectPrefabSimple : ExplosionDirectPrefab;
		SecondaryExplosionPrefabReal = useSimple ? SecondaryExplosionPrefabSimple : SecondaryExplosionPrefab;
		ExplosionBitPrefabReal = useSimple ? ExplosionBitPrefabSimple : ExplosionBitPrefab;
		SecondaryExplosionSplashPrefabReal = useSimple ? SecondaryExplosionSplashSimple : SecondaryExplosionSplashPrefab;
	}
	
	/// <summary>
	/// Because the virtual Init runs after the callback is stored, a subclass's Init also runs
	/// through this entry point.
	/// </summary>
	public void Init(Action<GameObjectView<T>> destroyObject)
	{
		this.destroyObject = destroyObject;
		Init();
	}
	
	internal virtual void UpdateFromModel()
	{
		transform.right = VectorHelpers.ToVector3Pos(Model.Forward);
	}
	
	public Vector3 GetPositionDifference()
	{
		// The model's last position is converted with z 0, so the result also carries the
		// transform's z.
		Vector3 pos = transform.position - VectorHelpers.ToVector3Pos(Model.LastPosition, 0.0f);
		return pos;
	}
	
	internal void UpdatePositionFromModel(bool force)
	{
		// Passing force skips the NotMoving check. The base NotMoving always returns false, so
		// every call moves the object unless a subclass overrides it.
		if (!force && NotMoving())
		{
			return;
		}

		// The base GetLerpedPosition ignores lastFrame. With Position (10,0), Velocity (2,0) and
		// 0.25 s since the fixed update, it returns (10.5,0).
		BattleGroupModel.Vector2 newPosition = GetLerpedPosition(Model.LastPosition, Model.Position);
		Vector3 newV3 = VectorHelpers.ToVector3Pos(newPosition, GetZFromLayer(RenderLayer));
		transform.position = newV3;
	}
	
	protected virtual bool NotMoving()
	{
		return false;
	}

	protected void PostUpdateFromModel()
	{
		// The comparison is an exact float test, so an angle that is only near 180 is left
		// unrotated.
		if (transform.rotation.eulerAngles.y == 180)
		{
			transform.RotateAround(transform.right, Mathf.PI);	
		}
	}
	
	protected virtual BattleGroupModel.Vector2 GetLerpedPosition(BattleGroupModel.Vector2 lastFrame, BattleGroupModel.Vector2 thisFrame)
	{
		// Before Init sets the world, and while it is paused, the raw model position is used with
		// no extrapolation.
		if (thisWorld == null)
		{
			return thisFrame;
		}

		if (thisWorld.IsPaused)
		{
			// do not lerp when paused
			return thisFrame;
		}

		return thisFrame + (Model.Velocity * thisWorld.timeSinceLastFixedUpdate);
	}
	
	protected float GetZFromLayer(RenderLayer renderLayer)
	{
		return GameWorldView.GetZFromLayer(renderLayer);
	}
	
	public virtual void Kill()
	{
		LastDestroyedTime = Time.time;
		
		if (destroyObject == null)
		{
			Destroy(gameObject);
		}
		else
		{
			destroyObject(this);
		}
	}
	
	protected void SpawnSoundlessExplosion()
	{
		// Out-of-bounds models spawn nothing. A missing base prefab also blocks direct-hit
		// explosions.
		if (Model.WentOutOfBounds || ExplosionPrefabReal == null)
		{
			return;
		}
		
		thisWorld.InstantiateFromPool(ExplosionPrefabReal, transform.position, Quaternion.identity);
	}

	protected void SpawnExplosion(HitType hit, bool playAudio = false)
	{
		SpawnExplosion(hit, transform.position, playAudio);
	}

	protected void SpawnExplosion(HitType hit, Vector3 position, bool playAudio)
	{
		if (Model.WentOutOfBounds || ExplosionPrefabReal == null)
		{
			return;
		}

		PoolObject explosion = null;
		// A direct hit uses the direct prefab when one is set and otherwise falls back to the base
		// prefab.
		if (hit == HitType.Direct && ExplosionDirectPrefabReal != null)
		{
			explosion = thisWorld.InstantiateFromPool(ExplosionDirectPrefabReal, position, Quaternion.identity);	
		}
		else
		{
			explosion = thisWorld.InstantiateFromPool(ExplosionPrefabReal, position, Quaternion.identity);
		}

		if (playAudio)
		{
			AudioSource audio = null;
			// Other hit types, such as Direct, play no sound. A sound that does play is stored on
			// the pooled explosion.
			if (hit == HitType.HitExplsion)
			{
				audio = AudioHelper.PlayHitExplosion(position);
			}
			else if (hit == HitType.Explosion)
			{
				audio = AudioHelper.PlayExplosion(position);
			}
			else if (hit == HitType.MissedTarget)
			{
				audio = AudioHelper.PlayGenericExplosion(position);
			}
			else if (hit == HitType.Masonry)
			{
				audio = AudioHelper.PlayMasonryExplosion(position);
			}

			if (explosion != null && audio != null) 
			{
				explosion.Audio = audio;
			}
		}
	}
	
	protected void SpawnSplashExplosion()
	{
		if (SecondaryExplosionSplashPrefabReal == null)
		{
			return;
		}
		
		// The splash is offset 10 units along Vector3.back.
		thisWorld.InstantiateFromPool(
			SecondaryExplosionSplashPrefabReal, transform.position + (Vector3.back * 10f), Quaternion.identity);
		AudioHelper.PlayExplosion(transform.position);
	}
	
	protected void SpawnSecondaryExplosion(HitType hit, bool playAudio)
	{
		if (SecondaryExplosionPrefabReal == null)
		{
			return;
		}
		
		PoolObject explosion = null;
		
		explosion = thisWorld.InstantiateFromPool(
			SecondaryExplosionPrefabReal, transform.position + (Vector3.back * 10f), Quaternion.identity);

		if (playAudio)
		{
			// Unlike SpawnExplosion, MissedTarget plays no sound here.
			if (hit == HitType.HitExplsion)
			{
				AudioHelper.PlayHitExplosion(transform.position);
			}
			else if (hit == HitType.Explosion)
			{
				AudioHelper.PlayExplosion(transform.position);
			}
			else if (hit == HitType.Masonry)
			{
				AudioHelper.PlayMasonryExplosion(transform.position);
			}
		}
		
		if (explosion == null)
		{
			return;
		}
		
		ExplosionParent parent = explosion.GetComponent<ExplosionParent>();
		if (parent == null)
		{
			return;
		}
		
		foreach (GameObject part in parent.MachineryParts)
		{
			if (part.particleEmitter == null)
			{
				continue;
			}
		
			// Each part with an emitter inherits a random share of the model's velocity. With
			// Velocity (4,2) and a scale of 0.5, the part gets (2,1).
			float scale = UnityEngine.Random.Range(0.0f, 1.0f);
			part.particleEmitter.worldVelocity = VectorHelpers.ToVector3(Model.Velocity * scale);
		}
	}
}
