namespace Ralsalor.NavigatorPane
{
    /// <summary>
    /// Names the application uses for this module.
    /// </summary>
    public static class NavigatorPaneViewConstants
    {
        public const string ModuleName = nameof(NavigatorPaneModule);
    }
}
