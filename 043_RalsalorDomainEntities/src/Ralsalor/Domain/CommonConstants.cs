namespace Ralsalor.Domain
{
    /// <summary>
    /// Keys and names that the application start (App) uses for its run arguments and for the
    /// project opened at start.
    /// </summary>
    public static class CommonConstants
    {
        /// <summary>
        /// Key in Application.Properties for the message given after the debug argument.
        /// </summary>
        public const string DebugArgumentLogMessage = "DebugArgumentLogMessage";

        /// <summary>
        /// Key in Application.Properties for the project file given as run argument.
        /// </summary>
        public const string AssignArgument = "ProjectFileOnStart";

        /// <summary>
        /// Log text put before the run argument that is taken as project file.
        /// </summary>
        public const string AssignInformationMessage = "Project file on start: ";

        /// <summary>
        /// File in the working folder that is opened at start when it exists.
        /// </summary>
        public const string LastDatabaseName = "IntegrityUpdater.exe";
    }
}
