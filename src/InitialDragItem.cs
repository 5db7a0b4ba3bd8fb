/*
 * Centers the nearest parent UICenterOnChild on this item when it starts.
 */
using UnityEngine;

public class InitialDragItem : MonoBehaviour {

	void Start () {
        UICenterOnChild comp = NGUITools.FindInParents<UICenterOnChild>(gameObject);
        // Nothing happens when there is no such parent or it is disabled.
        if (comp != null && comp.enabled) comp.CenterOn(transform);
    }
}
