/*
 * Immutable record of what a Falcon identify command returned: the device id, the optional version
 * details and the raw response text, kept alongside the parsed values.
 */
namespace Ralsalor.Printing.EngravingDevices.Model
{
    /// <summary>
    /// Information about Falcon method Identify command execution result.
    /// </summary>
    public sealed class FalconIdentityResult
    {
        /// <summary>
        /// For responses where only the id is known; version, options and software version become
        /// empty strings.
        /// </summary>
        public FalconIdentityResult(string deviceId, string rawResponse)
            : this(deviceId, string.Empty, string.Empty, string.Empty, rawResponse)
        {
        }

        public FalconIdentityResult(string deviceId, string version, string options, string softwareVersion, string rawResponse)
        {
            DeviceId = deviceId;
            Version = version;
            Options = options;
            SoftwareVersion = softwareVersion;
            RawResponse = rawResponse;
        }

        public string DeviceId { get; }

        public string Version { get; }

        public string Options { get; }

        public string SoftwareVersion { get; }

        public string RawResponse { get; }
    }
}
