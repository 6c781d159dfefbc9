/*
 * Level-select button that greys itself out when Disabled. Otherwise a click shows every object
 * tagged Loading, stores LevelName in player prefs, and loads ShipSelect, or for freeplay buttons
 * goes straight to InGame after preset ships are stored.
 */
using UnityEngine;
using BattleGroup.Helpers;

public class LevelButton : MonoBehaviour
{
	public string LevelName;
	public bool Disabled;
	public bool FreeplayButton;

	private void Start()
	{
		if (Disabled)
		{
			renderer.material.color = new Color(0.25f, 0.25f, 0.25f, 1f);
		}
	}

	private void OnClick(OnClickInfo clickInfo)
	{
		if (Disabled)
		{
			return;
		}

		GameObject[] loadings = GameObject.FindGameObjectsWithTag("Loading");

		foreach (GameObject loading in loadings)
		{
			loading.renderer.enabled = true;
		}

		PlayerPrefHelper.LevelName = LevelName;


		if (FreeplayButton)
		{
			SetupFreeplayStuff();
			Application.LoadLevel("InGame");
		}
		else
		{
			Application.LoadLevel("ShipSelect");
		}
	}

	/// <summary>
	/// Freeplay skips ship selection, so ships are set here by level: Level4 and Level3 get two
	/// ships, and any other level gets Cyclone with no secondary ship. All four ability flags are
	/// reset either way.
	/// </summary>
	private void SetupFreeplayStuff()
	{
		if (LevelName == "Level4")
		{
			PlayerPrefHelper.ShipNamePrimary = "OliverHazardPerry";
			PlayerPrefHelper.ShipNameSecondary = "Invincible";
		}
		else if (LevelName == "Level3")
		{
			PlayerPrefHelper.ShipNamePrimary = "Cyclone";
			PlayerPrefHelper.ShipNameSecondary = "Armidale";
		}
		else
		{
			PlayerPrefHelper.ShipNamePrimary = "Cyclone";
			PlayerPrefHelper.ShipNameSecondary = null;

		}

		PlayerPrefHelper.PrimaryShipAbility1Unlocked = false;
		PlayerPrefHelper.PrimaryShipAbility2Unlocked = false;
		PlayerPrefHelper.SecondaryShipAbility1Unlocked = false;
		PlayerPrefHelper.SecondaryShipAbility2Unlocked = false;
	}
}
