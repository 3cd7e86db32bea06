namespace ExceptionBox
{
    /// <summary>
    /// The icon that Window shows beside the short message.
    /// </summary>
    public enum ExceptionIcons
    {
        Check,
        Exception,
        Exclamation,
        Information,
        Question,
        Stop
    }
}
