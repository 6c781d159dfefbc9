/*
 * Pooled effect that, on each Init, sets every particle emitter's local velocity to the negative
 * of the player ship's velocity and returns itself to the pool after LifeTime seconds.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class SetEmitterVelocity : PoolObject 
{
	public List<ParticleEmitter> ParticleEmitters = null;
	public float LifeTime = 0f;
	
	public override void Init()
	{
		base.Init();
		foreach (ParticleEmitter particleEmitter in ParticleEmitters)
		{
			particleEmitter.localVelocity = -gameWorld.GetPlayerShipVelocity();
		}
		
		StartCoroutine(RemoveAfter(LifeTime));
	}
	
	private IEnumerator RemoveAfter (float LifeTime)
	{
		yield return new WaitForSeconds (LifeTime);
		gameWorld.DestroyPooled(this);
	}
}
