/*
 * On Start, spawns ten Explosion copies at random offsets of up to 100 units on x and y around
 * this object, each 0.1 to 0.2 seconds apart.
 */
using UnityEngine;
using System.Collections;

public class BossExplosions : MonoBehaviour {

	public GameObject Explosion;

	// Use this for initialization
	void Start () {
		StartCoroutine(SpawnExplosions());
	}

	IEnumerator SpawnExplosions ()
	{
		for (int i = 0; i < 10; i++)
		{
			Instantiate(Explosion, transform.position + GetRandomPos(), Quaternion.identity);
			yield return new WaitForSeconds(Random.Range(0.1f, 0.2f));
		}
	}

	Vector3 GetRandomPos ()
	{
		float s = 200 * 0.5f;
		return new Vector3(Random.Range(-s, s), Random.Range(-s, s), 0);
	}
}
