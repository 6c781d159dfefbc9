/*
 * Draws reload state for one of a PlayerCraftView's two weapons. Start picks the weapon, then a
 * mode: NPC or missing weapons show nothing, the top weapon of a primary ship shows a row of
 * per-round icons, and any other weapon shows one horizontal bar. Update refreshes the active mode
 * each frame until Hide is called. GetNormalizedReloadTime supplies the 0 to 1 fill that both
 * modes use.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Common code for the weapon UIs. 
/// </summary>
public class WeaponUINew : MonoBehaviour
{
	private GameObject ReloadTime;
	public GameObject ReloadTimeBackground;
	private float reloadTimeDefaultWidth;
	private float reloadAmmoDefaultHeight;

	private float defaultXOffset;
	private float defaultYOffset;
	public List<GameObject> ReloadBackgrounds;
	public List<GameObject> ReloadForegrounds;

	public Material ReloadNormal;
	public Material ReloadNoAmmo;

	public PlayerCraftView parent;
	private GameWorldView gameWorld;

	private BattleGroupModel.IPlayerWeapon weapon;
	public bool IsWeapon1;
	private bool primaryShip;

	private bool hidden;

	/// <summary>
	/// Starts at 1 so a weapon already full on the first frame plays no ready sound.
	/// </summary>
	private float lastFrameReloadTime = 1;

	private void Start()
	{
		gameWorld = GameWorldView.GameWorldStatic;

		ReloadTime = transform.FindChild("ReloadTime").gameObject;
		reloadTimeDefaultWidth = ReloadTime.transform.localScale.x;
		reloadAmmoDefaultHeight = ReloadForegrounds[0].transform.localScale.y;

		defaultXOffset = ReloadTime.transform.localPosition.x;
		defaultYOffset = ReloadForegrounds[0].transform.localPosition.y;

		// Each instance clones its two bar materials, so colours and texture scales set on them
		// later affect only this bar.
		ReloadNormal = Instantiate(ReloadNormal) as Material;
		ReloadNoAmmo = Instantiate(ReloadNoAmmo) as Material;

		if (IsWeapon1)
		{
			weapon = parent.GetWeapon1();
		}
		else
		{
			weapon = parent.GetWeapon2();
		}

		// A weapon is on top when it is Weapon1, or Weapon2 with the tanker layout; only top
		// weapons of non-secondary ships get icons.
		bool isTopWeapon = parent.Model.Weapon1 == weapon || (parent.Model.Weapon2 == weapon && parent.Model.PlayerCraftData.ShipLengthType == BattleGroupModel.ShipLengthType.PrimaryShipAndTanker);


		primaryShip = parent.Model.IsSecondaryShip == false && isTopWeapon;

		if (weapon == null || weapon.Parent.IsNPC())
		{
			HideReload();
			HideBullets();
		}
		else if(primaryShip)
		{
			HideReload();
			AlignBullets();
		}
		else
		{
			HideBullets();
		}
	}

	private void AlignBullets()
	{
		int totalBulets = weapon.TotalRounds;
		// Icons sit 14 units apart around x = 0, and an even count shifts the row by 7; for
		// example, 4 rounds give -21, -7, 7, 21 and 3 rounds give -14, 0, 14.
		int bulletMod = totalBulets % 2 == 0 ? 7 : 0;

		int newBulletPos = totalBulets / 2;
		for (int i = 0; i < totalBulets; i++)
		{
			// ReloadForegrounds must be at least as long as ReloadBackgrounds.
			if (i >= ReloadBackgrounds.Count)
			{
				break;
			}

			int moveBy = i - newBulletPos;
			int newpos = bulletMod;
			newpos += moveBy * 14;
			Vector3 pos = ReloadBackgrounds[i].transform.localPosition;

			pos.x = newpos;

			ReloadBackgrounds[i].transform.localPosition = pos;
			ReloadForegrounds[i].transform.localPosition = pos;
		}
	}

	private void HideReload()
	{
		ReloadTime.renderer.enabled = false;
		ReloadTimeBackground.renderer.enabled = false;
	}

	private void HideBullets()
	{
		foreach (GameObject ammo in ReloadBackgrounds)
		{
			if(ammo == null)
			{
				continue;
			}
			ammo.renderer.enabled = false;
		}

		foreach (GameObject ammo in ReloadForegrounds)
		{
			if (ammo == null)
			{
				continue;
			}
			ammo.renderer.enabled = false;
		}
	}

	private void Update()
	{
		if (hidden)
		{
			return;
		}

		UpdateReloads();
		Update_DEBUGUI();
	}

	private void Update_DEBUGUI()
	{
		// Runs after UpdateReloads, so the debug flag overrides whatever visibility that pass set
		// this frame.
		if(gameWorld.DEBUG_UIDisabled)
		{
			HideReload();
			HideBullets();
		}
	}

	private void UpdateReloads()
	{
		if (weapon == null || weapon.Parent.IsNPC())
		{
			return;
		}

		UpdateReloadBullets();
		UpdateReloadBar();
	}

	private void UpdateReloadBullets()
	{
		if(primaryShip == false)
		{
			return;
		}

		for (int i = 0; i < ReloadBackgrounds.Count; i++)
		{
			GameObject ammo = ReloadBackgrounds[i];
			if (ammo == null)
			{
				continue;
			}

			// Background icons are lit up to the ammo count stored in the craft data for this
			// weapon's slot; with 3, icons 0 to 2 show.
			int roundCount = weapon == weapon.Parent.Weapon1 ? weapon.Parent.PlayerCraftData.Weapon1Ammo : weapon.Parent.PlayerCraftData.Weapon2Ammo;

			ammo.renderer.enabled = roundCount > i;
		}

		Color color = weapon.DoubleReloadActivated ? Color.yellow : Color.white;

		for (int i = 0; i < ReloadForegrounds.Count; i++)
		{
			GameObject ammo = ReloadForegrounds[i];
			if (ammo == null)
			{
				continue;
			}

			float normalizedReloadTime = GetNormalizedReloadTime();
			// The icon at index NumRounds is the round being reloaded; it fills from the bottom
			// and is hidden once the reload is full. For example, with 2 rounds at 0.5, icons 0
			// and 1 are full and icon 2 is half height, lowered by a quarter of the default
			// height.
			if (normalizedReloadTime == 1)
			{
				ammo.renderer.enabled = weapon.NumRounds > i;
			}
			else
			{
				ammo.renderer.enabled = weapon.NumRounds >= i;
			}

			Vector3 scale = ammo.transform.localScale;

			float height;
			if (weapon.NumRounds == i)
			{
				height = normalizedReloadTime * reloadAmmoDefaultHeight;

				ammo.renderer.material.mainTextureScale = new Vector2(1, normalizedReloadTime);

				ammo.renderer.material.mainTextureOffset = new Vector2(0, 1 - normalizedReloadTime);

				float offset = Mathf.Lerp(-0.5f, 0, normalizedReloadTime);

				ammo.transform.localPosition = new Vector3(ammo.transform.localPosition.x, defaultYOffset + offset * reloadAmmoDefaultHeight, ammo.transform.localPosition.z);

			}
			else
			{
				height = reloadAmmoDefaultHeight;

				ammo.transform.localPosition = new Vector3(ammo.transform.localPosition.x, defaultYOffset, ammo.transform.localPosition.z);

				ammo.renderer.material.mainTextureScale = new Vector2(1, 1);
				ammo.renderer.material.mainTextureOffset = new Vector2(0, 0);
			}

			scale.y = height;
			ammo.transform.localScale = scale;

			ammo.renderer.sharedMaterial.color = color;
		}
	}

	private void UpdateReloadBar()
	{
		if(primaryShip)
		{
			return;
		}

		ReloadTime.renderer.sharedMaterial = weapon.NumRounds == 0 ? ReloadNoAmmo : ReloadNormal;

		float normalizedReloadTime = GetNormalizedReloadTime();

		// Turn red when it is about to fire or it's building up. But don't turn back to white when it is doing salvos
		Color color = weapon.DoubleReloadActivated ? Color.yellow : (normalizedReloadTime != 1 ? Color.red : Color.white);
		ReloadTime.renderer.sharedMaterial.color = color;

		// The bar keeps its left edge fixed; for example, at 0.25 the width is a quarter and x
		// moves by -0.375 of the default width.
		float width = reloadTimeDefaultWidth * normalizedReloadTime;
		ReloadTime.transform.localScale = new Vector3(width, ReloadTime.transform.localScale.y, ReloadTime.transform.localScale.z);

		ReloadTime.renderer.sharedMaterial.mainTextureScale = new Vector2(normalizedReloadTime, 1);

		// The ready sound plays only on the frame the bar becomes full, for secondary ships, after
		// the first second of play.
		if (normalizedReloadTime == 1 && lastFrameReloadTime != 1 && parent.Model.IsSecondaryShip && gameWorld.GameTime > 1)
		{
			if (weapon.WeaponType == BattleGroupModel.WeaponType.Jets)
			{
				AudioHelper.PlayHarrierReady();
			}
			else if (weapon.WeaponType == BattleGroupModel.WeaponType.Helicopter)
			{
				AudioHelper.PlayHeliAvailableVO();
			}
		}

		ReloadTimeBackground.renderer.enabled = normalizedReloadTime != 1 && normalizedReloadTime != 0;
		lastFrameReloadTime = normalizedReloadTime;

		float positionOffset = Mathf.Lerp(-0.5f, 0, normalizedReloadTime);

		ReloadTime.transform.localPosition = new Vector3(defaultXOffset + positionOffset * reloadTimeDefaultWidth,
			ReloadTime.transform.localPosition.y, ReloadTime.transform.localPosition.z);
	}

	/// <summary>
	/// Values other than 1 are inverted, so 0.3 becomes 0.7. A value of 1 stays 1 unless rounds are
	/// missing; firing always reads as 0.
	/// </summary>
	private float GetNormalizedReloadTime()
	{
		float normalizedReloadTime = weapon.NormalizedReloadTime;

		if (normalizedReloadTime != 1)
		{
			normalizedReloadTime = 1 - normalizedReloadTime;
		}

		// Make sure it appears to be empty, but still show a full clip as soon as it's fired
		if (weapon.NumRounds != weapon.TotalRounds && normalizedReloadTime == 1)
		{
			normalizedReloadTime = 0;
		}

		if(weapon.IsFiring)
		{
			normalizedReloadTime = 0;
		}

		return normalizedReloadTime;
	}

	/// <summary>
	/// Hiding is permanent, because nothing clears hidden.
	/// </summary>
	internal void Hide()
	{
		hidden = true;
		HideReload();
		HideBullets();
	}
}
