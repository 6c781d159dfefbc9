/*
 * Pooled marker scaled to the given radius. It uses the normal material when the shot fired and
 * the no-ammo material otherwise. AnimationFinished hands it back through PoolObject's Destroy.
 */
using UnityEngine;
using BattleGroupModel;

public class DamageArea : PoolObject
{
	public Material NormalMaterial;
	public Material NoAmmoMaterial;

	void Start ()
	{
	}

	public void Init(float radius, FireAtPositionResult result)
	{
		transform.localScale = new Vector3(radius, radius, 1);
		
		if (result == FireAtPositionResult.Fired)
		{
			renderer.material = NormalMaterial;	
		}
		else
		{
			renderer.material = NoAmmoMaterial;
		}
		
		animation.Play();
	}

	public void AnimationFinished ()
	{
		Destroy();
	}
}
