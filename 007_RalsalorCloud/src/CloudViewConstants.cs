namespace Ralsalor.Cloud
{
    /// <summary>
    /// Names the application uses for this module.
    /// </summary>
    public static class CloudViewConstants
    {
        public const string ModuleName = nameof(CloudModule);
    }
}
