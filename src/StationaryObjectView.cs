/*
 * Scenery object that destroys itself once it has moved out of a 1060 by 740 area centred on the
 * origin. A coroutine wakes every 4 to 5 seconds and checks each axis against the player ship's
 * velocity. For example, while the ship moves toward +x, the object dies once it lies wholly
 * beyond -530 minus its half width; the other three edges work the same way, with a half height of
 * 370.
 */
using UnityEngine;
using System.Collections;

public class StationaryObjectView : MonoBehaviour
{
	private GameWorldView gameWorld;

	private int halfWidth;
	private int halfHeight;

	private void Start()
	{
		gameWorld = GameWorldView.GameWorldStatic;

		halfWidth = 530;
		halfHeight = 370;
		StartCoroutine(CheckForDeath());
	}

	private IEnumerator CheckForDeath()
	{
		while (true)
		{
			// Check every 4 - 5 seconds 
			yield return new WaitForSeconds(Random.Range(4f, 5f));

			if (CheckDeath())
			{
				Destroy(gameObject);

				yield break;
			}
		}
	}

	private bool CheckDeath()
	{
		if (gameWorld == null)
		{
			return false;
		}

		if (gameWorld.GetPlayerShipVelocity().x > 0)
		{
			if (transform.position.x < -halfWidth - renderer.bounds.extents.x)
			{
				return true;
			}
		}

		if (gameWorld.GetPlayerShipVelocity().x < 0)
		{
			if (transform.position.x > halfWidth + renderer.bounds.extents.x)
			{
				return true;
			}
		}

		if (gameWorld.GetPlayerShipVelocity().y > 0)
		{
			if (transform.position.y < -halfHeight - renderer.bounds.extents.y)
			{
				return true;
			}
		}

		if (gameWorld.GetPlayerShipVelocity().y < 0)
		{
			if (transform.position.y > halfHeight + renderer.bounds.extents.y)
			{
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Activates the object and parents it under the world's stationary root at the given position.
	/// </summary>
	internal void Init(Vector3 position)
	{
		gameWorld = GameWorldView.GameWorldStatic;

		gameObject.active = true;
		gameWorld.StationaryParent.AddChild(transform, position);
	}
}
