/// <summary>
/// Which buttons a dialog shows: OK, OK/Cancel, the share options, or OK under an unlocked item.
/// </summary>
public enum DialogType
{
    ALERT,
    CONFIRMATION,
    SHARE,
    UNLOCK
}
