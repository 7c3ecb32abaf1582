namespace Ralsalor.Business.Model.FileExportImport
{
    /// <summary>
    /// Fixed names used when project files are copied.
    /// </summary>
    public static class Consts
    {
        /// <summary>
        /// Appended to a project file path to name the backup made before a schema migration.
        /// </summary>
        public const string MigrationBackupFileFormat = ".bak";
    }
}
