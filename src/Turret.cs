/*
 * On a turret click, flags the direct click, asks the parent PlayerCraftView to select this
 * weapon, always marks the click as not selecting a mover, and consumes it only when firing isn't
 * possible.
 */
using UnityEngine;

public class Turret : MonoBehaviour {
    private GameWorldView gameWorld;

	// Use this for initialization
	void Start () {
		gameWorld = GameWorldView.GameWorldStatic;
	}
	
	public void OnClick (OnClickInfo info)
	{
		gameWorld.TurretDirectlyClicked = true;
		bool canFire = transform.parent.GetComponent<PlayerCraftView>().SelectWeapon(this);
		info.DontSelectAsMover = true;

		if (!canFire)
		{
			info.Consumed = true;	
		}
	}
	
}
