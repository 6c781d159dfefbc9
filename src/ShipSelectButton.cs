/*
 * Drives one ship-choice button in the main menu, serving either the primary or the secondary
 * slot. On Start it collects every ShipSelectButton in the scene, finds the camera, its padlock
 * and locked-reason children and the audio helper, then takes its selection from the last ship
 * saved for its slot. UpdateState works out Disabled from the camera's current level and the save
 * game, then refreshes selection, material, padlock and flashing. It does nothing until the save
 * game is loaded. Clicking an enabled button stores the ship in player prefs and opens the info
 * screen; a disabled one briefly shows why it is locked.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using BattleGroupModel;
using BattleGroup.Helpers;
using UnityEngine;

public class ShipSelectButton : MonoBehaviour
{
    private List<ShipSelectButton> others;
    public bool primary;

    public bool Selected { get; set; }
    public bool Disabled;
    public Material UnselectedMaterial;
    public Material ToBuyMaterial;
    public Material SelectedMaterial;
    public Material ToBuyRedMaterial;
    public Material FlashMaterial;

    public PlayerCraftType PlayerCraftType;

    public ShipInfo ShipInfoScreen;

    private MainMenuCamera mainMenuCamera;

    public GameObject flashImage;
    private GameObject padlockImage;
    private GameObject lockedReason;

    private MainMenuAudioHelper audioHelper;

    private bool DEBUG_Unlocked;

    private void Start()
    {
        // The others list also contains this button; UnselectOthers skips it and every button of
        // the other slot.
        others =
            FindObjectsOfType(typeof(ShipSelectButton)).Cast<ShipSelectButton>().ToList();

        mainMenuCamera = Camera.mainCamera.GetComponent<MainMenuCamera>();

        padlockImage = transform.FindChild("PadlockImage").gameObject;
        lockedReason = transform.FindChild("LockedReason").gameObject;

        audioHelper = FindObjectOfType(typeof (MainMenuAudioHelper)) as MainMenuAudioHelper;

        flashImage.renderer.material = FlashMaterial;
        UpdateSelected(true);
        UpdateFlashing();
    }

    private void UpdateSelected(bool updateState)
    {
        // The button is selected when it holds the last stored ship for its slot, but DoSelect can
        // still refuse the selection.
        if (primary)
            DoSelect(StartButton.GetLastPrimaryShip() == PlayerCraftType, updateState);
        else
            DoSelect(StartButton.GetLastSecondaryShip() == PlayerCraftType, updateState);

    }


    private void Update()
    {
        // When StartButton.DEBUG_ALLOWUNLOCK is set, pressing U unlocks this button for the rest
        // of the session, and later UpdateState and SetLocked calls honour it.
        if (StartButton .DEBUG_ALLOWUNLOCK && Input.GetKeyDown(KeyCode.U))
        {
            DEBUG_Unlocked = true;
            Disabled = false;
        }
    }

    public void UpdateState(bool updateSelected)
    {
        if (!SaveGameManager.Instance.SaveGameLoaded)
            return;

        var level = mainMenuCamera.CurrentLevel;

        // Secondary buttons are disabled on level1, level1patrol and level2, compared lower-cased;
        // primary buttons depend only on whether the ship is unlocked.
        var levelDisable =
            (level.ToLower() == "level1" || level.ToLower() == "level1patrol" ||
             level.ToLower() == "level2") && !primary;

        var shipUnlocked = SaveGameManager.Instance.CurrentSaveGame.IsShipUnlocked(PlayerCraftType);

        Disabled = levelDisable || !shipUnlocked;

        // This passes false, so DoSelect does not call back into UpdateState and recurse.
        UpdateSelected(false);

        // This runs after the selection refresh, so a debug-unlocked button counts as enabled for
        // the material and flashing steps below.
        if (DEBUG_Unlocked)
            Disabled = false;

        UpdateMaterial();
        SetLocked(shipUnlocked);
        UpdateFlashing();
    }

    private void UpdateMaterial()
    {
        var notBought = !SaveGameManager.Instance.CurrentSaveGame.IsShipPurchased(PlayerCraftType) && !Disabled;
        var canAfford = SaveGameManager.Instance.CurrentSaveGame.CanPlayerAfford(PlayerCraftType);

        // Order of choice: a disabled button keeps UnselectedMaterial; otherwise Selected wins,
        // then an unpurchased ship shows ToBuy or ToBuyRed depending on whether the player can
        // afford it.
        var material = UnselectedMaterial;

        if (!Disabled)
        {
            if (Selected)
                material = SelectedMaterial;
            else if (notBought)
                material = canAfford ? ToBuyMaterial : ToBuyRedMaterial;
        }

        renderer.material = material;
    }

    private void SetLocked(bool shipUnlocked)
    {
        padlockImage.renderer.enabled = !shipUnlocked && !DEBUG_Unlocked;
    }

    private void UpdateFlashing()
    {
        if (flashImage.animation == null)
            return;

        var notBought = !SaveGameManager.Instance.CurrentSaveGame.IsShipPurchased(PlayerCraftType) && !Disabled;

        // Flashing runs when the info screen reports an unlockable ability, or when the ship is
        // enabled but not yet purchased.
        var show = ShipInfoScreen.IsAbilityUnlockable(PlayerCraftType) || notBought;

        if (show)
            flashImage.animation.Play();
        else
            flashImage.animation.Stop();

        // The flash image sits at local z 1 for an enabled but unpurchased ship and at -2
        // otherwise, which changes its depth against the button.
        var z = -2;
        if (notBought)
            z = 1;

        var v = flashImage.transform.localPosition;
        v.z = z;
        flashImage.transform.localPosition = v;

        flashImage.renderer.enabled = show;
    }

    public void OnClick(OnClickInfo info)
    {
        if (Disabled)
        {
            // A disabled button skips the prefs and the info screen, but the slot's click sound
            // below still plays.
            StartCoroutine(ShowLockedReason());
        }
        else
        {
            if (primary)
            {
                PlayerPrefHelper.ShipNamePrimary = PlayerCraftType.ToString();
                PlayerPrefHelper.LastShipPrimary = PlayerCraftType.ToString();
            }
            else
            {
                PlayerPrefHelper.ShipNameSecondary = PlayerCraftType.ToString();
                PlayerPrefHelper.LastShipSecondary = PlayerCraftType.ToString();
            }

            // Disabled is always false on this branch.
            ShipInfoScreen.Show(PlayerCraftType, this, Disabled);
        }

        if (primary)
            audioHelper.PlayClip(MainMenuClip.ShipPrimarySelect);
        else
            audioHelper.PlayClip(MainMenuClip.ShipSecondarySelect);
    }

    private int lockedReasonCount;

    private IEnumerator ShowLockedReason()
    {
        // Each call increments the counter, and after five seconds only the newest call hides the
        // text, so repeated clicks keep it visible until five seconds after the last click.
        lockedReasonCount++;
        var currentCount = lockedReasonCount;

        lockedReason.renderer.enabled = true;
        yield return new WaitForSeconds(5);

        if (currentCount != lockedReasonCount)
            yield break;

        lockedReason.renderer.enabled = false;
    }

    public void UnselectOthers()
    {
        foreach (var o in others)
        {
            if (o == this 
                || o.primary != primary)
                continue;

            // Passing true for updateState makes each deselected button refresh its material,
            // padlock and flashing.
            o.DoSelect(false, true);
        }
    }

    public void DoSelect(bool selected, bool updateState)
    {
        // notBought here is true when the ship is purchased and the button is enabled. A selection
        // is ignored unless that holds or the button is debug-unlocked, while a deselection always
        // goes through. Example: an enabled but unpurchased ship that is the last stored primary
        // stays unselected.
        var notBought = SaveGameManager.Instance.CurrentSaveGame.IsShipPurchased(PlayerCraftType) && !Disabled;

        if (!notBought && selected && !DEBUG_Unlocked)
            return;

        Selected = selected;

        if (updateState)
            UpdateState(false);
    }
}
