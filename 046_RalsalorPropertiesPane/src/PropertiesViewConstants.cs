namespace Ralsalor.PropertiesPane
{
    /// <summary>
    /// Names the application uses for this module.
    /// </summary>
    public static class PropertiesViewConstants
    {
        public const string ModuleName = nameof(PropertiesPaneModule);
    }
}
