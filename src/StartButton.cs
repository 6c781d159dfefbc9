/*
 * Drives the main-menu start button. It reads which ship buttons are selected, shows its first
 * child only when the selection suits the current level, and on release stores the level and
 * ships. StartGame hands LoadInGame to the menu camera's GoToPosition, while DoJustStartGame loads
 * at once. Loading shows the level hint and types out a loading line before opening the "InGame"
 * scene. The static helpers save and restore ship choices and their unlocked abilities through
 * PlayerPrefHelper.
 */
using PribeRia.Game;
using BattleGroup.Helpers;
using BattleGroupModel;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class StartButton : MonoBehaviour
{
    private MainMenuCamera mainMenuCamera;
    /// <summary>
    /// Collected once in Start, so ship buttons created later are not seen.
    /// </summary>
    private List<ShipSelectButton> buttons;
    public GameObject ShipDetailHelp;
    public TextMesh loadingText;
    public TextMesh HintText;
    private MainMenuAudioHelper audioHelper;

    public static bool DEBUG_ALLOWUNLOCK;
    /// <summary>
    /// Static, so once set with U it lasts for the rest of the run and makes both ship setters
    /// report both abilities unlocked.
    /// </summary>
    private static bool DEBUG_Unlocked = false;

    // Use this for initialization
    void Start()
    {
        this.mainMenuCamera = Camera.mainCamera.GetComponent<MainMenuCamera>();

        buttons = Object.FindObjectsOfType(typeof(ShipSelectButton)).Cast<ShipSelectButton>().ToList();
        audioHelper = FindObjectOfType(typeof(MainMenuAudioHelper)) as MainMenuAudioHelper;
    }

    // Update is called once per frame
    void Update()
    {
        PlayerCraftType primary, secondary;
        bool ready = GetSelectedTypes(out primary, out secondary);

        if (DEBUG_ALLOWUNLOCK && Input.GetKeyDown(KeyCode.U))
        {
            DEBUG_Unlocked = true;
        }

        if (this.transform.childCount == 0)
            return;

        Transform button = this.transform.GetChild(0);

        // The first child is visible only while GetSelectedTypes reports a complete selection.
        button.renderer.enabled = ready;
    }

    private void OnClick(OnClickInfo info)
    {
    }

    private void OnUp(OnUpInfo info)
    {
        // Nothing happens until the camera has a current level.
        if (string.IsNullOrEmpty(mainMenuCamera.CurrentLevel))
            return;

        PlayerCraftType primary, secondary;
        bool ready = GetSelectedTypes(out primary, out secondary);
        
        if (!ready)
        {
            // An incomplete selection shows the ship-detail help instead of starting.
            ShipDetailHelp.SetActiveRecursively(true);
            return;
        }

        audioHelper.PlayClip(MainMenuClip.Start);

        this.StartGame(primary, secondary, mainMenuCamera.CurrentLevel);
    }

    public void StartGame(PlayerCraftType primary, PlayerCraftType secondary, string levelName)
    {
        StartGameInternal(primary, secondary, levelName);
        mainMenuCamera.GoToPosition(10, LoadInGame);
    }
    public void DoJustStartGame(PlayerCraftType primary, PlayerCraftType secondary, string levelName)
    {
        StartGameInternal(primary, secondary, levelName);
        LoadInGame();
    }
    private void StartGameInternal(PlayerCraftType primary, PlayerCraftType secondary, string levelName)
    {
        PlayerPrefHelper.LevelName = levelName;
        PlayerPrefHelper.LastLevelName = levelName;
        SetPrimaryShip(primary);

        bool isSingleLevel = IsSingleShipLevel();
        // Single-ship levels always store NONE as the secondary ship, whatever is selected.
        SetSecondaryShip(isSingleLevel ? PlayerCraftType.NONE : secondary);
    }

    private void LoadInGame()
    {
        StartCoroutine(ShowLoadingText());
    }

    IEnumerator ShowLoadingText()
    {
        // "~~" in a hint marks a line break.
        string hintText = mainMenuCamera.GetHint(PlayerPrefHelper.LevelName).Replace("~~", System.Environment.NewLine);

        bool showClick = Application.platform != RuntimePlatform.IPhonePlayer && Application.platform != RuntimePlatform.Android;
        // Off iPhone and Android, "Tap to fire" becomes "Click to fire".
        if (showClick)
            HintText.text = hintText.Replace("Tap", "Click").Replace("tap", "click");
        else
            HintText.text = hintText;

        string p = "Loading Satellite Uplink...";

        loadingText.text = string.Empty;
        audioHelper.PlayClip(MainMenuClip.LoadingText);

        // The 27-character line appears one character every 0.05 s, about 1.35 s in all, before
        // the scene loads.
        for (int i = 0; i < p.Length; i++)
        {
            loadingText.text += p[i];

            yield return new WaitForSeconds(0.050f);
        }

        Application.LoadLevel("InGame");
    }

    private bool GetSelectedTypes(out PlayerCraftType primary, out PlayerCraftType secondary)
    {
        primary = PlayerCraftType.NONE;
        secondary = PlayerCraftType.NONE;

        // If several selected buttons share a slot, the last one in the list wins.
        foreach (var button in buttons)
        {
            if (!button.Selected)
                continue;

            if (button.primary)
            {
                primary = button.PlayerCraftType;
            }
            else
            {
                secondary = button.PlayerCraftType;
            }
        }

        // Single-ship levels need only a primary ship; other levels need both.
        if (IsSingleShipLevel())
        {
            return primary != PlayerCraftType.NONE;
        }

        return primary != PlayerCraftType.NONE && secondary != PlayerCraftType.NONE;
    }

    private bool IsSingleShipLevel()
    {
        string level = mainMenuCamera.CurrentLevel;
        // Names are compared in lower case, so "Level1" and "LEVEL2" match too.
        return level.ToLower() == "level1" || level.ToLower() == "level1patrol" || level.ToLower() == "level2";
    }

    public static void SetPrimaryShip(PlayerCraftType type)
    {
        bool a1 = SaveGameManager.Instance.IsAbilityUnlocked(Ability.ABILITY_1, type) || DEBUG_Unlocked;
        bool a2 = SaveGameManager.Instance.IsAbilityUnlocked(Ability.ABILITY_2, type) || DEBUG_Unlocked;

        PlayerPrefHelper.ShipNamePrimary = type.ToString();
        PlayerPrefHelper.LastShipPrimary = type.ToString();
        PlayerPrefHelper.PrimaryShipAbility1Unlocked = a1;
        PlayerPrefHelper.PrimaryShipAbility2Unlocked = a2;
    }

    public static void SetSecondaryShip(PlayerCraftType type)
    {
        bool a1 = SaveGameManager.Instance.IsAbilityUnlocked(Ability.ABILITY_1, type) || DEBUG_Unlocked;
        bool a2 = SaveGameManager.Instance.IsAbilityUnlocked(Ability.ABILITY_2, type) || DEBUG_Unlocked;

        PlayerPrefHelper.ShipNameSecondary = type.ToString();
        // NONE is never saved as the last secondary, so the previous real choice survives for
        // GetLastSecondaryShip.
        if (type != PlayerCraftType.NONE)
        {
            PlayerPrefHelper.LastShipSecondary = type.ToString();
        }
        PlayerPrefHelper.SecondaryShipAbility1Unlocked = a1;
        PlayerPrefHelper.SecondaryShipAbility2Unlocked = a2;
    }

    public static PlayerCraftType GetLastPrimaryShip()
    {
        string ship = PlayerPrefHelper.LastShipPrimary;

        // Empty or unknown names fall back to vasper; Enum.Parse throws on names the enum lacks,
        // and the catch returns the default.
        if (string.IsNullOrEmpty(ship))
            return PlayerCraftType.vasper;

        try
        {
            var type = (PlayerCraftType)System.Enum.Parse(typeof(PlayerCraftType), ship);
            return type;
        }
        catch
        {
            return PlayerCraftType.vasper;
        }
    }
    public static PlayerCraftType GetLastSecondaryShip()
    {
        string ship = PlayerPrefHelper.LastShipSecondary;

        // Same as GetLastPrimaryShip, but falls back to NONE.
        if (string.IsNullOrEmpty(ship))
            return PlayerCraftType.NONE;

        try
        {
            var type = (PlayerCraftType)System.Enum.Parse(typeof(PlayerCraftType), ship);
            return type;
        }
        catch
        {
            return PlayerCraftType.NONE;
        }
    }
}
