namespace Ralsalor.Printing.EngravingDevices.Api.Builders;

/// <summary>
/// Fixed strings the details builder forms the device key, the registry location of the serial
/// port and the authorization request from.
/// </summary>
internal static class FormattableStrings
{
    /// <summary>
    /// The family and model the device is authorized and printed as; the device manager prints
    /// only on details of model "GL" and authorizes each print step as family and model "GL".
    /// </summary>
    public const string Manufector = "GL";

    /// <summary>
    /// Cache key of one device: {0} is the device path, {1} the device port.
    /// </summary>
    public const string DeviceId = "{0}:{1}";

    /// <summary>
    /// Registry key (under HKEY_LOCAL_MACHINE) of the enumerated devices; the device path and
    /// "\Device Parameters" follow, where Windows keeps the PortName of a serial device.
    /// </summary>
    public const string RegistryPath = @"SYSTEM\CurrentControlSet\Enum\";
}
