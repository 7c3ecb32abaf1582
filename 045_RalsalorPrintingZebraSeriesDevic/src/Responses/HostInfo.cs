namespace Ralsalor.Printing.ZebraSeriesDevices.Responses
{
    /// <summary>
    /// The printer's reply to the host identification query: model, software version and print
    /// head resolution in dots per millimetre.
    /// </summary>
    public class HostInfo
    {
        public HostInfo(string printerModel, string softwareVersion, int dotsPerMm)
        {
            PrinterModel = printerModel;
            SoftwareVersion = softwareVersion;
            DotsPerMm = dotsPerMm;
        }

        public string PrinterModel { get; }

        public string SoftwareVersion { get; }

        public int DotsPerMm { get; }
    }
}
