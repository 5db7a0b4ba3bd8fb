/*
 * Dresses the character from saved choices. For each of the head, face and back slots it reads a
 * saved name through PPExt, loads the first sprite under Resources/Cosmetics/ plus that name, and
 * assigns it to the slot's renderer. Start applies this once, and the static ResetCosmetics
 * re-applies it through the instance that Awake sets.
 */
using UnityEngine;

public class MonsterCosmetics : MonoBehaviour {

    static public MonsterCosmetics _instance;

    [Header("Attachment Positions")]
    public SpriteRenderer currentHead;
    public SpriteRenderer currentFace;
    public SpriteRenderer currentBack;


	void Awake () {
        _instance = this;
	}

    void Start()
    {
        ResetCosmetics();
    }

    static public void ResetCosmetics()
    {
        _instance.ResetCosmeticsLocal();
    }

    public void ResetCosmeticsLocal()
    {
        currentHead.sprite = GetCosmeticObjectFromPP(CosmeticType.HEAD);
        currentFace.sprite = GetCosmeticObjectFromPP(CosmeticType.FACE);
        currentBack.sprite = GetCosmeticObjectFromPP(CosmeticType.BACK);
    }

    public Sprite GetCosmeticObjectFromPP(CosmeticType type)
    {
        Sprite obj = null;
        switch (type) {
            case CosmeticType.HEAD:
                obj = GetSprite(PPExt.GetPlayerPrefsString("COSM_HEAD_ITEM", "Null"));
                // If no sprite loads, the saved name is overwritten with an empty string, so later
                // reads skip loading and the slot shows no sprite.
                if (!obj)
                {
                    PPExt.SetPlayerPrefString("COSM_HEAD_ITEM", string.Empty);
                }
                break;
            case CosmeticType.FACE:
                obj = GetSprite(PPExt.GetPlayerPrefsString("COSM_FACE_ITEM", "Null"));
                if (!obj)
                {
                    PPExt.SetPlayerPrefString("COSM_FACE_ITEM", string.Empty);
                }
                break;
            case CosmeticType.BACK:
                obj = GetSprite(PPExt.GetPlayerPrefsString("COSM_BACK_ITEM", "Null"));
                if (!obj)
                {
                    PPExt.SetPlayerPrefString("COSM_BACK_ITEM", string.Empty);
                }
                break;
        }

        return obj;
    }

    static public Sprite GetSprite(string path)
    {
        // "Null" is the default for an unset key and an empty string marks a cleared one; both
        // return null without touching Resources.
        if (path == string.Empty || path == "Null")
            return null;

        Sprite[] sprites = Resources.LoadAll<Sprite>("Cosmetics/" + path);

        if (sprites.Length == 0)
        {
            return null;
        }

        // LoadAll can return several sprites from one sliced texture; only the first is used.
        return sprites[0];
    }
}
