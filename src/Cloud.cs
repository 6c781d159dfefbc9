/*
 * Drifts a cloud by its own Direction minus the player ship's velocity, and wraps it back to a
 * spawn edge once it leaves the play area. At medium quality the cloud deactivates itself in
 * Start.
 */
using System;
using UnityEngine;

public class Cloud : MonoBehaviour
{
	public Vector3 Direction;

	GameWorldView gameWorld;
	
	public bool IsBelow = false;

	void Start ()
	{
		gameWorld = GameWorldView.GameWorldStatic;
		if (QualityHelper.IsMediumQuality())
		{
			gameObject.active = false;
		}
	}

	void Update ()
	{
		if (gameWorld.IsPaused) return;

		transform.position += Direction * Time.deltaTime;

		// Moving opposite to the ship's velocity makes the cloud scroll past as the ship travels.
		transform.position -= gameWorld.GetPlayerShipVelocity() * Time.deltaTime;

		if (IsOutOfBounds())
		
		{
			// Clouds below re-enter at the top (y 500, x from -200 to 600); the others re-enter at
			// the right (x 650, y from 200 to 500).
			if(IsBelow)
			{
				transform.position = new Vector3(UnityEngine.Random.Range(-200,600), 500, transform.position.z);
			}
			else
			{			
			    transform.position = new Vector3(650, UnityEngine.Random.Range(200,500), transform.position.z);
			}
		}
	}
	
	/// <summary>
	/// An edge counts only when the ship is not moving toward it; when velocity on an axis is zero,
	/// both limits of that axis apply.
	/// </summary>
	bool IsOutOfBounds ()
	{
		if (gameWorld.GetPlayerShipVelocity().x >= 0) {
			if (transform.position.x < -700) return true;
		}
		
		if (gameWorld.GetPlayerShipVelocity().x <= 0) {
			if (transform.position.x > 700) return true;
		}
		
		if (gameWorld.GetPlayerShipVelocity().y >= 0) {
			if (transform.position.y < -500) return true;
		}
		
		if (gameWorld.GetPlayerShipVelocity().y <= 0) {
			if (transform.position.y > 500) return true;
		}
		
		return false;
	}
}
