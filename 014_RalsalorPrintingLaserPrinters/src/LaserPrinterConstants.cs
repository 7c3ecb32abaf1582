namespace Ralsalor.Printing.LaserPrinters
{
    /// <summary>
    /// Names the application uses for this module.
    /// </summary>
    public static class LaserPrinterConstants
    {
        public const string ModuleName = nameof(LaserPrinterModule);
    }
}
