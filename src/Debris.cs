/*
 * Falling wreck that flies with its set velocity and spin until it hits the water 1.5 seconds
 * after Start. On impact it becomes a stationary object, and its motion blends over 0.3 seconds
 * into a slow random drift with a quarter of the spin. Its removal animation starts after a random
 * 0 to 20 seconds.
 */
using System;
using UnityEngine;
using BattleGroupModel;

public class Debris : MonoBehaviour, IParentWithHeight
{
	const float timeToHitWater = 1.5f;

	Vector3 velocity;
	Vector3 deathRotation;

	float hitWatertime;
	float removeTime;

	GameObject shadow;

	float decelerateTime;
	Vector3 deceleratedVelocity;

	SetRenderQueue setRenderQueue;

	bool timeUp;

    public float Height {
        // Falls linearly from 25 to 0 by impact; 0.75 seconds before impact it gives 25 × 0.75 /
        // 1.5 = 12.5.
        get { return Mathf.Max(0, 25*(hitWatertime - Time.time) / timeToHitWater); }
    }

	void Start ()
	{
		setRenderQueue = GetComponent<SetRenderQueue>();
		// An ocean crash set by SetDeathType before Start keeps its immediate landing.
		if (hitWatertime == 0) hitWatertime = Time.time + timeToHitWater;
		removeTime = Time.time + UnityEngine.Random.Range(0, 20f);
		shadow = transform.FindChild("Shadow").gameObject;

		transform.position = new Vector3(transform.position.x, transform.position.y, -3);
		
		// Airborne debris uses a high render queue, and on impact it drops to a low one.
		setRenderQueue.queue = 5010;
		setRenderQueue.UpdateRenderQueue();
	}

	void Update ()
	{
		if (Time.time < hitWatertime)
		{
			transform.position += velocity * Time.deltaTime;
			transform.rotation *= Quaternion.Euler(deathRotation * Time.deltaTime);
		}
		else if (!timeUp)
		{
			// The impact runs once, guarded by timeUp. It picks a drift of up to 5 units per
			// second on each axis, registers the position and removes the shadow.
			float speed = 5;
			deceleratedVelocity = new Vector3(
				UnityEngine.Random.Range(-speed, speed),
				UnityEngine.Random.Range(-speed, speed),
				0);

			GetComponent<StationaryObjectView>().Init(transform.position);

			Destroy(shadow);
			timeUp = true;

			animation.Play("DebrisHitWater");

			setRenderQueue.queue = 1005;
			setRenderQueue.UpdateRenderQueue();
		}
		else
		{
			const float timeToGoInDirection = 0.3f;
			// For the first 0.3 seconds the motion blends from the flight velocity to the drift.
			if (decelerateTime < timeToGoInDirection)
			{
				decelerateTime += Time.deltaTime;
				Vector3 dir = Vector3.Lerp(velocity, deceleratedVelocity, decelerateTime / timeToGoInDirection);
				transform.position += dir * Time.deltaTime;
			}
			else
			{
				transform.position += deceleratedVelocity * Time.deltaTime;
			}

			transform.rotation *= Quaternion.Euler(deathRotation * Time.deltaTime * 0.25f);
		}

		if (Time.time > removeTime) StartRemoving();
	}

	void StartRemoving ()
	{
		// Removal waits while any animation is playing, such as the water splash, and is retried
		// every frame.
		if (animation == null || animation.isPlaying) return;
		animation.Play();
	}

	public void Remove ()
	{
		Destroy(gameObject);
	}

	internal void SetVelocity(Vector3 velocity, Vector3 deathRotation)
	{
		this.velocity = velocity;
		this.deathRotation = deathRotation;
	}

	internal void SetDeathType(EnemyCraftView.DeathType deathType)
	{
		if (deathType == EnemyCraftView.DeathType.OceanCrash)
		{
			// An ocean crash lands on the first Update, with no fall and no airborne spin.
			hitWatertime = Time.time;
		}
	}

	internal void SetShadowMaterial(Material material)
	{
		// The shadow is looked up here as well, because this can be called before Start has found
		// it.
		shadow = transform.FindChild("Shadow").gameObject;
		shadow.renderer.material = material;
	}
}
