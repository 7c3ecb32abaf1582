namespace Ralsalor.Business
{
    /// <summary>
    /// Names of the values the program start puts into the application domain (AppDomain.SetData).
    /// </summary>
    public static class AppDomainDataConstants
    {
        /// <summary>
        /// Folder that replaces {localApplicationDataDbPath} in the connection strings of app.config.
        /// </summary>
        public const string localApplicationDataDbPath = "localApplicationDataDbPath";
    }
}
