namespace Ralsalor.NavigatorPane
{
    /// <summary>
    /// Exception messages of the navigator pane, read from its Resources.
    /// </summary>
    public static class ExceptionResource
    {
        public static string GroupFormatNotSupported => Properties.Resources.ResourceManager.GetString(nameof(GroupFormatNotSupported), Properties.Resources.Culture);
    }
}
