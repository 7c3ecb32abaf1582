using Ralsalor.Printing;

namespace Ralsalor.Printing.MkSeriesDevices
{
    /// <summary>
    /// Names shared by the module's registrations and the code that resolves by them.
    /// </summary>
    public static class MkConstants
    {
        /// <summary>
        /// The keys the printer connectors are registered under; the device details builder creates
        /// a connector from one of them.
        /// </summary>
        public static class Driver
        {
            public const string Network = PrinterConnectorTypes.Network;

            public const string Usb = PrinterConnectorTypes.Usb;
        }

        /// <summary>
        /// The image field the template places the front content at (PrinterCommandsService names
        /// it "image" + 1); the content of a marker is stored under this name.
        /// </summary>
        public const string FrontImageName = "image1";

        /// <summary>
        /// The name the back content of a marker is stored and placed under: PrinterCommandsService
        /// stores it as "image2" followed by the front name.
        /// </summary>
        public static string BackImageName(string frontImageName)
        {
            return "image2" + frontImageName;
        }

        /// <summary>
        /// The TCP port of the printer's raw data channel, used when a queue port gives none.
        /// </summary>
        public const int NetworkPort = 9100;
    }
}
