namespace Ralsalor.Printing.LaserPrinters.Model.Pallete
{
    /// <summary>
    /// Name of the laser navigator connector registration.
    /// </summary>
    public static class ConnectorsCodes
    {
        public const string Laser = "LaserPrinterNavigatorConnector";
    }
}
