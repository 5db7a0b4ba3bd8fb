using UnityEngine;

public class LevelSubButton : MonoBehaviour 
{	
    public int subStageId;
    public UILabel levelLabel;
    public UI2DSprite lockSprite;

    void Awake()
    {
        levelLabel.text = subStageId.ToString();
    }

    /// <summary>
    /// Only one element is hidden: the label when the button is locked, otherwise the lock sprite.
    /// Nothing is re-shown, so unlocking after locking leaves the label hidden.
    /// </summary>
    public void SetIsLocked(bool isLocked, bool enabled = false)
    {
        if (isLocked)
        {
            levelLabel.enabled = false;
        }
        else
        {
            lockSprite.enabled = false;
        }
    }

    public void GoToStorePage()
    {
        PanelManager._instance.ShowConsumables();
        DialogLogic.dialogAccept -= GoToStorePage;
    }
}
