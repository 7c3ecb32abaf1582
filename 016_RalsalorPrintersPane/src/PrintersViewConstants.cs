namespace Ralsalor.PrintersPane
{
    /// <summary>
    /// Names the application uses for this module.
    /// </summary>
    public static class PrintersViewConstants
    {
        public const string ModuleName = nameof(PrintersPaneModule);
    }
}
