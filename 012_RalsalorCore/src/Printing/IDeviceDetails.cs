/*
 * Description of a found device: its ids, online state, names, device code, connector, data
 * template name, options, dots per millimeter and side capabilities.
 */
namespace Ralsalor.Core.Printing
{
    public interface IDeviceDetails
    {
        int DeviceId { get; }
        int UniqId { get; }
        bool IsOnline { get; }
        string Name { get; }
        string ModelName { get; }
        int DeviceCode { get; }
        IPrinterConnector Connector { get; }
        string DataTemplateName { get; }
        DeviceOptions Options { get; }
        int DotsPerMillimeter { get; }
        DeviceCapabilities Capabilities { get; }
    }
}
