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
    /// Shows the lock sprite when the button is locked, otherwise the label.
    /// </summary>
    public void SetIsLocked(bool isLocked, bool enabled = false)
    {
        levelLabel.enabled = !isLocked;
        lockSprite.enabled = isLocked;
    }

    public void GoToStorePage()
    {
        PanelManager._instance.ShowConsumables();
        DialogLogic.dialogAccept -= GoToStorePage;
    }
}
