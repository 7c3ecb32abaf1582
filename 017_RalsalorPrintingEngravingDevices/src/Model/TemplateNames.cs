namespace Ralsalor.Printing.EngravingDevices.Model
{
    /// <summary>
    /// Names of the data templates that show the engraver's view models.
    /// </summary>
    public static class TemplateNames
    {
        public const string FalconPrintDialogPrinterSettings = nameof(FalconPrintDialogPrinterSettings);
    }
}
