/*
 * Shows one ship's details and lets the player buy the ship, buy its next ability or pick it, all
 * through the SaveGame held by SaveGameManager.Instance. Show stores the ship and its select
 * button, fills the texts and sets the OkButton's type; each ShipInfoButton child hands its click
 * to Press, so Show must run before Press.
 */
using UnityEngine;
using BattleGroupModel;
using PribeRia.Game;

/// <summary>
/// The ship info screen: the ship's name and details, its OkButton (Purchase, Ok or Back) and its
/// UnlockButton (shown while an ability can be bought). Everything is bought with points.
/// </summary>
public class ShipInfo : MonoBehaviour
{
    public TextMesh NameText;
    public TextMesh DetailsText;
    public ShipInfoButton OkButton;
    public ShipInfoButton UnlockButton;

    private PlayerCraftType type;
    private ShipSelectButton button;

    private SaveGame SaveGame { get { return SaveGameManager.Instance.CurrentSaveGame; } }

    public void Show(PlayerCraftType type, ShipSelectButton button, bool disabled)
    {
        this.type = type;
        this.button = button;
        gameObject.SetActiveRecursively(true);

        var data = SaveGame.GetShipData(type);
        NameText.text = type.ToString();
        // Cost reads 0 once the ship counts as purchased, whether it was bought or is marked
        // Purchased in the ship data.
        DetailsText.text = string.Format("Points {0}  Cost {1}  {2}: {3}  {4}: {5}", SaveGame.Points, SaveGame.IsShipPurchased(type) ? 0 : data.Cost,
            data.SpecialAbility1, AbilityText(Ability.ABILITY_1, data), data.SpecialAbility2, AbilityText(Ability.ABILITY_2, data));

        // A disabled ship only offers Back; an unowned ship offers Purchase only when it is both
        // unlocked and affordable, so a locked or too costly ship also gets Back.
        if (disabled)
            OkButton.Type = ShipInfoOkButtonType.Back;
        else if (!SaveGame.IsShipPurchased(type))
            OkButton.Type = SaveGame.IsShipUnlocked(type) && SaveGame.CanPlayerAfford(type) ? ShipInfoOkButtonType.Purchase : ShipInfoOkButtonType.Back;
        else
            OkButton.Type = ShipInfoOkButtonType.Ok;
        OkButton.GetComponent<TextMesh>().text = OkButton.Type.ToString();
        UnlockButton.gameObject.SetActiveRecursively(!disabled && IsAbilityUnlockable(type));
    }

    private string AbilityText(Ability ability, PlayerCraftData data)
    {
        return SaveGame.IsAbilityUnlocked(ability, type) ? "unlocked" : "locked (" + data.AbilityCost + ")";
    }

    public bool IsAbilityUnlockable(PlayerCraftType type)
    {
        return SaveGame.CanUnlockAbility(type);
    }

    public void Press(ShipInfoOkButtonType pressed)
    {
        if (pressed == ShipInfoOkButtonType.Purchase || pressed == ShipInfoOkButtonType.Unlock)
        {
            // Save runs only when the purchase or unlock succeeded; the refresh of every
            // ShipSelectButton and the redraw run either way.
            if (pressed == ShipInfoOkButtonType.Purchase ? SaveGame.Purchase(type) : SaveGame.UnlockAbility(type))
                SaveGameManager.Instance.Save();
            foreach (ShipSelectButton b in FindObjectsOfType(typeof(ShipSelectButton)))
                b.UpdateState(false);
            // Redraws as not disabled so the texts, OkButton type and UnlockButton follow the new
            // points and ownership.
            Show(type, button, false);
            return;
        }

        if (pressed == ShipInfoOkButtonType.Ok)
        {
            button.DoSelect(true, true);
            button.UnselectOthers();
            ((MainMenuAudioHelper)FindObjectOfType(typeof(MainMenuAudioHelper))).PlayClip(MainMenuClip.ShipSelectOk);
        }
        // Ok, Back and any other type end by hiding the whole screen.
        gameObject.SetActiveRecursively(false);
    }
}

/// <summary>
/// A button of the ship info screen; Type says what a click on it does.
/// </summary>
public class ShipInfoButton : MonoBehaviour
{
    public ShipInfoOkButtonType Type;

    private void OnClick(OnClickInfo info)
    {
        info.Consumed = true;
        // The ShipInfo must sit on this button's direct parent.
        transform.parent.GetComponent<ShipInfo>().Press(Type);
    }
}
