namespace Ralsalor.Printing
{
    /// <summary>
    /// Names of the connector kinds a device module registers its connectors under.
    /// </summary>
    public static class PrinterConnectorTypes
    {
        public const string Usb = "Usb";

        public const string Network = "Network";
    }
}
