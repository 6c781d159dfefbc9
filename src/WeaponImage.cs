/*
 * Shows an icon for a weapon type by taking one of four materials from WeaponMaterials, or hides
 * the renderer when the type has no material.
 */
using System.Collections.Generic;
using BattleGroupModel;
using UnityEngine;

public class WeaponImage : MonoBehaviour {
    public List<Material> WeaponMaterials;

    internal void Init(WeaponType weaponType)
    {
        Material mat = GetMaterialForType(weaponType);

        if (mat == null)
        {
            renderer.enabled = false;
        }
        else
        {
            renderer.enabled = true;
            renderer.material = mat;
        }
    }

    /// <summary>
    /// Maps groups of weapon types onto list indices 0 to 3, so the list needs at least four
    /// entries; Frost, for example, gives index 1.
    /// </summary>
    internal Material GetMaterialForType(WeaponType weaponType)
    {
        switch (weaponType)
        {
            case WeaponType.MultiDestroyer:
            case WeaponType.Lancer:
            case WeaponType.Gun:
            case WeaponType.Sweeper:
                return WeaponMaterials[3];

            case WeaponType.Frost:
            case WeaponType.MiniFrost:
                return WeaponMaterials[1];

            case WeaponType.Platinum:
            case WeaponType.PlatinumExplosion:
                return WeaponMaterials[0];

            case WeaponType.Phaser:
            case WeaponType.WaveCannon:
            case WeaponType.DoubleWaveCannon:
            case WeaponType.MiniPhaser:
                return WeaponMaterials[2];
        }

        // Unlisted types get null, which Init turns into a hidden renderer.
        return null;
    }
}
