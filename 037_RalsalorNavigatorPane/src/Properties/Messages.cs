namespace Ralsalor.NavigatorPane.Properties
{
    /// <summary>
    /// Messages of the navigator pane, read from its Resources.
    /// </summary>
    public static class Messages
    {
        public static string FactoryDoesntImplement => Resources.ResourceManager.GetString(nameof(FactoryDoesntImplement), Resources.Culture);
    }
}
