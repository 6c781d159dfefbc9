using UnityEngine;

public class aaTest : MonoBehaviour
{
	public float Speed = 125;

	private Vector3 velocity;
	// Use this for initialization
	private void Start()
	{
		velocity = new Vector3(Speed, 0, 0);
	}

	// Update is called once per frame
	private void Update()
	{
		// Bounces between x = ±400 at Speed units per second, going up to one frame's step past
		// each bound.
		if (transform.position.x > 400)
		{
			velocity.x = -Speed;
		}
		else if (transform.position.x < -400)
		{
			velocity.x = Speed;
		}

		transform.position += velocity * Time.deltaTime;
	}
}
