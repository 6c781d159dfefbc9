/*
 * Keyboard cheats, active only while StartButton.DEBUG_ALLOWUNLOCK is set. They control the time
 * scale, toggle god mode, kill the secondary ship, force a win at set score levels and toggle the
 * UI.
 */
using System;
using UnityEngine;
using BattleGroupModel;

public class DebuggingKeys : MonoBehaviour
{
	GameWorldView gameWorld;

	void Start ()
	{
		gameWorld = GameWorldView.GameWorldStatic;	
	}

	void Update ()
	{
		if (StartButton.DEBUG_ALLOWUNLOCK) UpdateKeys();	
	}

	void UpdateKeys ()
	{
		float speedUpLimit = 1;
		float speedIncrease = 0.1f;

		// Below 1 the time scale rises in steps of 0.1, and from 1 upward it doubles, for example
		// 1, 2, 4.
		if (Input.GetKeyDown(KeyCode.Equals) || Input.GetKeyDown(KeyCode.Plus))
		{
			if (Time.timeScale < speedUpLimit)
			{
				Time.timeScale += speedIncrease;
			}
			else
			{
				Time.timeScale *= 2;
			}
		}

		// Minus reverses this: it halves the scale above 1 and lowers it by 0.1 at or below 1.
		if (Input.GetKeyDown(KeyCode.Minus))
		{
			if (Time.timeScale > speedUpLimit)
			{
				Time.timeScale *= 0.5f;
			}
			else
			{
				Time.timeScale -= speedIncrease;
			}
		}

		if (Input.GetKeyDown(KeyCode.G))
		{
			GameWorld.GodMode = !GameWorld.GodMode;
		}

		if (Input.GetKeyDown(KeyCode.K))
		{
			if (gameWorld.GetSecondaryShip() != null) gameWorld.GetSecondaryShip().Kill();
		}

		// Z forces a win with the current score. Keys 1 to 3 first set the score to 10%, 60% or
		// 100% of the world's total points.
		if (Input.GetKeyDown(KeyCode.Z))
		{
			gameWorld.World.DEBUG_PlayerWon = true;
		}

		if (Input.GetKeyDown(KeyCode.Alpha1))
		{
			GameWorld.Scores.DEBUG_SetPoints((int)(gameWorld.World.TotalPoints * 0.1f));
			gameWorld.World.DEBUG_PlayerWon = true;
		}
		if (Input.GetKeyDown(KeyCode.Alpha2))
		{
			int s = ((int)(gameWorld.World.TotalPoints * 0.6f));
			Debug.Log(s + " : " + gameWorld.World.TotalPoints);
			GameWorld.Scores.DEBUG_SetPoints(s);
			gameWorld.World.DEBUG_PlayerWon = true;
		}
		if (Input.GetKeyDown(KeyCode.Alpha3))
		{
			GameWorld.Scores.DEBUG_SetPoints((int)(gameWorld.World.TotalPoints * 1f));
			gameWorld.World.DEBUG_PlayerWon = true;
		}

		if (Input.GetKeyDown(KeyCode.U))
		{
			gameWorld.DEBUG_UIDisabled = !gameWorld.DEBUG_UIDisabled;
		}
	}
}
