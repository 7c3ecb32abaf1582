namespace Ralsalor.Business.Resources
{
    /// <summary>
    /// Document model versions written to MarkingDocument.Version; compared as System.Version, so
    /// "2.80" is newer than the "2.17" given to older documents.
    /// </summary>
    public static class ModelVersions
    {
        public const string V280 = "2.80";
    }
}
