/*
 * Holds a parsed system information reply: a two-digit device code comparable with the DeviceCode
 * values, a two-character country code and a numeric ROM version.
 */
namespace Ralsalor.Printers.TSeries.Responses
{
    public class SystemInformation
    {
        public SystemInformation(int deviceCode, string countryCode, int romVersion)
        {
            this.DeviceCode = deviceCode;
            this.CountryCode = countryCode;
            this.RomVersion = romVersion;
        }

        public int DeviceCode { get; }

        public string CountryCode { get; }

        public int RomVersion { get; }
    }
}
