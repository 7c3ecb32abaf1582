namespace Ralsalor.Printing.TSeriesDevices.T2000
{
    /// <summary>
    /// Keys of the T2000 data templates (T2000/View/T2000Devices.xaml).
    /// </summary>
    public static class DataTemplatesCodes
    {
        public const string T2000PrintDialogPrinterSettingsViewModel = nameof(T2000PrintDialogPrinterSettingsViewModel);
    }
}
