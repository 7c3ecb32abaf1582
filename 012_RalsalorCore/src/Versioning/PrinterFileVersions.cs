namespace Ralsalor.Core.Versioning
{
    /// <summary>
    /// Versions of the data files a printer holds, as reported after a restore.
    /// </summary>
    public class PrinterFileVersions
    {
        public uint SuperSerialNumberVersion { get; set; }

        public uint CloudSerialNumberVersion { get; set; }

        /// <summary>
        /// One version per licence serial number file.
        /// </summary>
        public uint[] LicenseSerialNumberVersion { get; set; }

        public uint RaisePriceVersion { get; set; }
    }
}
