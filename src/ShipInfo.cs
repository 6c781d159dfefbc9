using UnityEngine;
using BattleGroupModel;

public class ShipInfo : MonoBehaviour
{
	public void Show(PlayerCraftType type, ShipSelectButton button, bool disabled) { throw new System.NotImplementedException(); }
	public bool IsAbilityUnlockable(PlayerCraftType type) { throw new System.NotImplementedException(); }
}
