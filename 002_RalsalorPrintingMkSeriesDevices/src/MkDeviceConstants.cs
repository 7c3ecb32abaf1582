namespace Ralsalor.Printing.MkSeriesDevices
{
    /// <summary>
    /// Names the application uses for this module.
    /// </summary>
    public static class MkDeviceConstants
    {
        public const string ModuleName = nameof(MkDeviceModule);
    }
}
