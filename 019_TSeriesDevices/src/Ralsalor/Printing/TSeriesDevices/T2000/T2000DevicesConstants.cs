namespace Ralsalor.Printing.TSeriesDevices.T2000
{
    /// <summary>
    /// Names the application uses for this module.
    /// </summary>
    public static class T2000DevicesConstants
    {
        public const string ModuleName = nameof(T2000DevicesModule);
    }
}
