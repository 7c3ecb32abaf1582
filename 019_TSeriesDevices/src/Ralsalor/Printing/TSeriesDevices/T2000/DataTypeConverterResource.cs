namespace Ralsalor.Printing.TSeriesDevices.T2000
{
    /// <summary>
    /// Texts of the T2000 device manager and details builder: log formats ({0} the exception
    /// message, {1} its inner message) and the name of a device that gave no status ({0} its model
    /// name).
    /// </summary>
    internal static class DataTypeConverterResource
    {
        public static string RalsalorDeviceManager_PrinterStatusRequestFailedWithExceptionWithMessageAndInnerMessage => "Printer status request failed: {0} {1}";

        public static string RalsalorDeviceDetailsBuilder_DeviceRequestFailedWithExceptionWithMessageAndInnerMessage => "Device request failed: {0} {1}";

        public static string RalsalorDeviceDetailsBuilder_DeviceOffline => "{0} (offline)";
    }
}
