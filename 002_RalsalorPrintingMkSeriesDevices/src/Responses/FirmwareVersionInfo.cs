namespace Ralsalor.Printing.MkSeriesDevices.Responses
{
    /// <summary>
    /// The printer's answer to the firmware query (v): the version number, the reply text and the
    /// patch number (empty when the firmware has none).
    /// </summary>
    public class FirmwareVersionInfo
    {
        public FirmwareVersionInfo(string version, string description, string patch)
        {
            Version = version;
            Description = description;
            Patch = patch;
        }

        public string Version { get; }

        public string Description { get; }

        public string Patch { get; }
    }
}
