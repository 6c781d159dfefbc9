/*
 * Shows a weapon-specific tutorial hint beside a ship. Init picks a material index from the weapon
 * type, records the parent transform and placement, and positions the hint at once. Each frame the
 * hint follows the parent, 15 units back and offset along the parent's up axis by the placement.
 * It destroys itself once the parent is gone.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShipTutorial : MonoBehaviour {

	public List<Material> NormalMaterials;
	
	private GameObject normalChild;
	
	private int? materialIndex = null;
	
	private GameWorldView gameWorld;
	private Transform parent;
    private bool flipForced = false;
    private BattleGroupModel.ShipHelpPlacement shipHelpPlacement;
	
	public void Init(BattleGroupModel.WeaponType weaponType, Transform parent, bool flip, BattleGroupModel.ShipHelpPlacement shipHelpPlacement)
	{
		gameWorld = GameWorldView.GameWorldStatic;
		
		materialIndex = GetMaterialIndex(weaponType);
		
        this.shipHelpPlacement = shipHelpPlacement;
		this.parent = parent;
		flipForced = flip;
		// Weapon types with no material stop here, before NormalChild is looked up or enabled; the
		// hint still follows the parent in Update.
		if (materialIndex == null)
		{
			return;
		}
		
		normalChild = transform.FindChild("NormalChild").gameObject;
		normalChild.renderer.material = NormalMaterials[materialIndex.GetValueOrDefault()];
		normalChild.renderer.enabled = true;
        // Calling Update here places the hint immediately, not only on the next frame.
        Update();
	}
	
	/// <summary>
	/// Maps weapon types to indexes into NormalMaterials, so that list needs at least five entries;
	/// e.g. Dewar gives 1 and any unlisted type gives null.
	/// </summary>
	private int? GetMaterialIndex (BattleGroupModel.WeaponType weaponType)
	{
		switch (weaponType)
		{
			case BattleGroupModel.WeaponType.MkVIc:
			case BattleGroupModel.WeaponType.MkIXa:
			case BattleGroupModel.WeaponType.MkVIIc:
				return 0;
            case BattleGroupModel.WeaponType.Dewar:
            case BattleGroupModel.WeaponType.MkXIXa:
				return 1;
			case BattleGroupModel.WeaponType.TalwinLaser:
			case BattleGroupModel.WeaponType.TalwinSpitfire:
			case BattleGroupModel.WeaponType.TalwinLightning:
			case BattleGroupModel.WeaponType.TalwinHurricane:
				return 2;
			case BattleGroupModel.WeaponType.MkXIa:
				return 3;
			case BattleGroupModel.WeaponType.MkXVa:
				return 4;
			default:
				return null;
		}
	}
	
	public void Update ()
	{
		if (parent == null)
		{
			Destroy(gameObject);
			return;
		}
		
		Vector3 backward = Vector3.back * 15f;
		
		Vector3 offset = GetOffsetFromPlacement();
		
		
		transform.position = parent.position + backward + offset;
	}
    private Vector3 GetOffsetFromPlacement()
    {
        float normalOffset = 80f;
        // Far placements use 120 instead of 80, e.g. BelowShip with parent up (0,1,0) gives
        // (0,-80,0).
        float largerOffset = 120f;

        switch (shipHelpPlacement)
        {
            case BattleGroupModel.ShipHelpPlacement.AboveShip:
                return parent.up * normalOffset;
            case BattleGroupModel.ShipHelpPlacement.BelowShip:
                return parent.up * -normalOffset;
            case BattleGroupModel.ShipHelpPlacement.FarBelowShip:
                return parent.up * -largerOffset;
            case BattleGroupModel.ShipHelpPlacement.FarAboveShip:
                return parent.up * largerOffset;
        }
        // Any other placement adds no offset.
        return Vector3.zero;
    }
}
