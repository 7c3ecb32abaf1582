using System.Linq;

namespace Ralsalor.Core
{
    /// <summary>
    /// Device ids of the supported printer families, as stored with documents and media (the Id
    /// of a Device). T1000 and T2000 carry their DeviceCode numbers; the other ids only have to be
    /// distinct and must match the devices of the settings database.
    /// </summary>
    public static class PrintersCodes
    {
        public const int Mk10 = 1;
        public const int Mk10Dh = 2;
        public const int Laser = 3;
        public const int Epson = 4;
        public const int Card = 5;
        public const int Falcon = 6;
        public const int Zebra = 7;
        public const int T800 = 24;
        public const int T1000 = DeviceCode.T1000;
        public const int T2000 = DeviceCode.T2000;

        private static readonly int[] TSeriesPrinters = { T800, T1000, T2000 };

        /// <summary>
        /// Returns a new array on every call, so callers may keep or change it.
        /// </summary>
        public static int[] SupportedPrinters()
        {
            return new[] { Mk10, Mk10Dh, Laser, Epson, Card, Falcon, Zebra, T800, T1000, T2000 };
        }

        public static bool IsTSeriesPrinter(int printerId)
        {
            return TSeriesPrinters.Contains(printerId);
        }

        /// <summary>
        /// Every supported printer outside the T series prints markers laid out on a grid.
        /// </summary>
        public static bool IsGridReliantPrinter(int printerId)
        {
            return SupportedPrinters().Contains(printerId) && !IsTSeriesPrinter(printerId);
        }
    }
}
