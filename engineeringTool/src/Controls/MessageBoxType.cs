namespace engineeringTool.Controls
{
    /// <summary>
    /// Kind of a message; its name is the caption of the CustomMessageBox and the log prefix.
    /// </summary>
    public enum MessageBoxType
    {
        Information,
        Error
    }
}
