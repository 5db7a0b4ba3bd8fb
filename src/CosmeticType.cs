/// <summary>
/// The slot on the character that a cosmetic is worn in.
/// </summary>
public enum CosmeticType
{
    HEAD,
    FACE,
    BACK
}
