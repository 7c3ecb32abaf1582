namespace Ralsalor.Business
{
    using Ralsalor.Business.Properties;

    /// <summary>
    /// Strings of the task wrapper, read from the part's resources.
    /// </summary>
    internal static class Resource
    {
        public static string UnexceptedExceptionPopupMessageFormat => Resources.ResourceManager.GetString(nameof(UnexceptedExceptionPopupMessageFormat), Resources.Culture);
    }
}
