using PribeRia.Game;
using BattleGroupModel;

namespace PribeRia.Game
{
	public enum Ability
	{
		ABILITY_1,
		ABILITY_2
	}
}

public class SaveGame
{
	public bool IsShipUnlocked(PlayerCraftType type) { throw new System.NotImplementedException(); }
	public bool IsShipPurchased(PlayerCraftType type) { throw new System.NotImplementedException(); }
	public bool CanPlayerAfford(PlayerCraftType type) { throw new System.NotImplementedException(); }
}

public class SaveGameManager
{
	public static SaveGameManager Instance { get { throw new System.NotImplementedException(); } }
	public bool SaveGameLoaded { get { throw new System.NotImplementedException(); } }
	public SaveGame CurrentSaveGame { get { throw new System.NotImplementedException(); } }
	public bool IsAbilityUnlocked(Ability ability, PlayerCraftType type) { throw new System.NotImplementedException(); }
}
