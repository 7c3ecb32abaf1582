namespace Ralsalor.Printing.TSeriesDevices.T1000
{
    /// <summary>
    /// Names the application uses for this module.
    /// </summary>
    public static class T1000DevicesConstants
    {
        public const string ModuleName = nameof(T1000DevicesModule);
    }
}
