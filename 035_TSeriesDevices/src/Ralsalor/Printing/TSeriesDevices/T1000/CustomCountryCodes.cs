namespace Ralsalor.Printing.TSeriesDevices.T1000
{
    /// <summary>
    /// Country codes the T1000 family reports in its system information (ESC a).
    /// </summary>
    public static class CustomCountryCodes
    {
        public const string Taiwan = "TW";
    }
}
