namespace Ralsalor.DataImport
{
    /// <summary>
    /// Names the application uses for this module.
    /// </summary>
    public static class DataImportViewConstants
    {
        public const string ModuleName = nameof(DataImportModule);
    }
}
