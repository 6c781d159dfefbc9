/*
 * Each frame, keeps this object at the weapon's position at depth -300, and hides its image once
 * the weapon or its parent is missing or dead.
 */
using UnityEngine;
using BattleGroupModel;

public class DamageCone : MonoBehaviour
{
	public IPlayerWeapon Weapon;
	public GameObject image;

	void Update ()
	{
		if (Weapon == null || Weapon.Parent == null || Weapon.Parent.IsDead)
		{
			image.renderer.enabled = false;
			return;
		}

		Vector3 targetPos = VectorHelpers.ToVector3Pos(Weapon.Position, -300);
		transform.position = targetPos;
	}
}
