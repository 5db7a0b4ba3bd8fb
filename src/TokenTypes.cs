/// <summary>
/// The consumable charms that can be bought with crystals.
/// </summary>
public enum TokenTypes
{
    SLOWTIME,
    CHECKPOINT,
    SECONDCHANCE
}
