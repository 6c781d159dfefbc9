using System.Collections.Generic;
using PribeRia.Game;
using BattleGroup.Helpers;
using BattleGroupModel;
using UnityEngine;

namespace PribeRia.Game
{
    public enum Ability
    {
        ABILITY_1,
        ABILITY_2
    }
}

/// <summary>
/// The player's progress: points from won levels, the levels won (which unlock ships, see
/// Ships.json UnlockedBy), the ships bought and the abilities bought ("Type ABILITY_n").
/// </summary>
public class SaveGame
{
    public int Points;
    public List<string> WonLevels = new List<string>();
    public List<PlayerCraftType> PurchasedShips = new List<PlayerCraftType>();
    public List<string> UnlockedAbilities = new List<string>();

    private static List<PlayerCraftData> ships;

    public static PlayerCraftData GetShipData(PlayerCraftType type)
    {
        if (ships == null)
            ships = Serializer.DeserializeString<List<PlayerCraftData>>(((TextAsset)Resources.Load("Ships")).text);
        return ships.Find(s => s.PlayerCraftType == type);
    }

    public bool IsShipUnlocked(PlayerCraftType type)
    {
        var data = GetShipData(type);
        return data.Unlocked || WonLevels.Contains(data.UnlockedBy);
    }

    public bool IsShipPurchased(PlayerCraftType type)
    {
        return GetShipData(type).Purchased || PurchasedShips.Contains(type);
    }

    public bool CanPlayerAfford(PlayerCraftType type)
    {
        return Points >= GetShipData(type).Cost;
    }

    public bool Purchase(PlayerCraftType type)
    {
        if (!IsShipUnlocked(type) || IsShipPurchased(type) || !CanPlayerAfford(type))
            return false;
        Points -= GetShipData(type).Cost;
        PurchasedShips.Add(type);
        return true;
    }

    public bool IsAbilityUnlocked(Ability ability, PlayerCraftType type)
    {
        return UnlockedAbilities.Contains(type + " " + ability);
    }

    /// <summary>
    /// The ability a purchased ship can buy next (ABILITY_1 first), or null.
    /// </summary>
    private Ability? NextAbility(PlayerCraftType type)
    {
        if (!IsShipPurchased(type))
            return null;
        if (!IsAbilityUnlocked(Ability.ABILITY_1, type))
            return Ability.ABILITY_1;
        if (!IsAbilityUnlocked(Ability.ABILITY_2, type))
            return Ability.ABILITY_2;
        return null;
    }

    public bool CanUnlockAbility(PlayerCraftType type)
    {
        return NextAbility(type) != null && Points >= GetShipData(type).AbilityCost;
    }

    public bool UnlockAbility(PlayerCraftType type)
    {
        if (!CanUnlockAbility(type))
            return false;
        Points -= GetShipData(type).AbilityCost;
        UnlockedAbilities.Add(type + " " + NextAbility(type).Value);
        return true;
    }

    public void LevelWon(string levelName, int points)
    {
        Points += points;
        if (!WonLevels.Contains(levelName))
            WonLevels.Add(levelName);
    }
}

/// <summary>
/// Keeps the save game as JSON in PlayerPrefs ("SaveGame"). Sits in the menu scenes: on the
/// return from a won level (MenuButton sets ComingFromInGame and PlayerWon) it adds the level's
/// score once and clears PlayerWon.
/// </summary>
public class SaveGameManager : MonoBehaviour
{
    public static SaveGameManager Instance { get; private set; }
    public bool SaveGameLoaded { get; private set; }
    public SaveGame CurrentSaveGame { get; private set; }

    void Awake()
    {
        Instance = this;

        string json = PlayerPrefs.GetString("SaveGame", string.Empty);
        CurrentSaveGame = json == string.Empty ? new SaveGame() : Serializer.DeserializeString<SaveGame>(json);
        SaveGameLoaded = true;

        if (PlayerPrefHelper.ComingFromInGame && PlayerPrefHelper.PlayerWon && GameWorld.Scores != null)
        {
            CurrentSaveGame.LevelWon(PlayerPrefHelper.LevelName, GameWorld.Scores.TotalPoints);
            PlayerPrefHelper.PlayerWon = false;
            Save();
        }
    }

    public void Save()
    {
        PlayerPrefs.SetString("SaveGame", Serializer.Serialize(CurrentSaveGame));
    }

    public bool IsAbilityUnlocked(Ability ability, PlayerCraftType type)
    {
        return CurrentSaveGame.IsAbilityUnlocked(ability, type);
    }
}
