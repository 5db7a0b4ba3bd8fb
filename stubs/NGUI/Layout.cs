// Stand-in for NGUI's layout helpers (UIGrid, UICenterOnChild, NGUITools): plain transform moves.
using UnityEngine;

/// <summary>Lays its active children out in one row of cells 200 wide, in child order.</summary>
public class UIGrid : MonoBehaviour
{
    void Start()
    {
        Reposition();
    }

    public void Reposition()
    {
        int x = 0;
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform t = transform.GetChild(i);
            if (!t.gameObject.activeSelf)
            {
                continue;
            }
            t.localPosition = new Vector3(200f * x++, 0f, t.localPosition.z);
        }
    }
}

/// <summary>Moves its object so that a chosen child sits at the parent's (the scroll view's) centre.</summary>
public class UICenterOnChild : MonoBehaviour
{
    public void CenterOn(Transform target)
    {
        if (target == null)
        {
            return;
        }
        Vector3 centre = transform.parent != null ? transform.parent.position : Vector3.zero;
        Vector3 offset = target.position - centre;
        transform.position = transform.position - new Vector3(offset.x, offset.y, 0f);
    }
}

public static class NGUITools
{
    public static void SetActive(GameObject go, bool state)
    {
        if (go != null)
        {
            go.SetActive(state);
        }
    }

    /// <summary>Instantiates prefab as a child of parent at its origin, scale one.</summary>
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject go = parent != null
            ? (GameObject)Object.Instantiate(prefab, parent.transform)
            : (GameObject)Object.Instantiate(prefab);
        if (parent != null)
        {
            go.transform.localPosition = Vector3.zero;
            go.transform.localScale = Vector3.one;
        }
        return go;
    }

    /// <summary>The first T on go or one of its parents.</summary>
    public static T FindInParents<T>(GameObject go) where T : Component
    {
        for (Transform t = go != null ? go.transform : null; t != null; t = t.parent)
        {
            T comp = t.GetComponent<T>();
            if (comp != null)
            {
                return comp;
            }
        }
        return null;
    }
}
