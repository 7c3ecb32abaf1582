namespace Ralsalor.NavigatorPane
{
    /// <summary>
    /// Application messages of the navigator pane, read from its Resources.
    /// </summary>
    public static class AppResources
    {
        public static string ErrorTextFillAcrossMultipleRuns => Properties.Resources.ResourceManager.GetString(nameof(ErrorTextFillAcrossMultipleRuns), Properties.Resources.Culture);
    }
}
