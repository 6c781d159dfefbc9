/*
 * Pooled explosion fragment. It emits smoke and fire for 0.5 to 1 seconds, stops emitting, waits 1
 * second for the particles to fade, then returns to the pool.
 */
using UnityEngine;
using System.Collections;

public class ExplosionBit : PoolObject
{
    Vector3 velocity;

    public ParticleEmitter smoke;
    public ParticleEmitter fire;

    public override void Init()
    {
        smoke.emit = true;
        fire.emit = true;

        base.Init();
        StartCoroutine(Remove());
    }

    IEnumerator Remove ()
    {
        yield return new WaitForSeconds(UnityEngine.Random.Range(0.5f, 1));
        smoke.emit = false;
        fire.emit = false;
        yield return new WaitForSeconds(1);
        Destroy();
    }

	void Update ()
	{
		transform.position += velocity * Time.deltaTime;
        // Loses about 75% of its speed per second; at 60 fps each frame keeps 1 - 0.75/60 = 0.9875
        // of it.
        velocity *= 1 - 0.75f * Time.deltaTime;
	}

    public void SetVelocity (Vector3 velocity)
    {
        this.velocity = velocity;
    }
}
