using UnityEngine;

/// <summary>
/// One wearable item; its name is its sprite's name under Resources/Cosmetics. A stage unique has its
/// stage and medal (0 bronze, 1 silver, 2 gold); the others have stage -1 and are won at random.
/// </summary>
public class Cosmetic
{
    public string name;
    public CosmeticType type;
    public int stage = -1;
    public int medal = -1;

    public Sprite GetSprite()
    {
        return MonsterCosmetics.GetSprite(name);
    }
}
