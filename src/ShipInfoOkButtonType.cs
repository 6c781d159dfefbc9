/// <summary>
/// Labels for the four actions the ship info screen's button can take.
/// </summary>
public enum ShipInfoOkButtonType
{
    Unlock,
    Ok,
    Purchase,
    Back
}
