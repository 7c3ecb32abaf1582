/*
 * A reply from the serial device: its kind from SerialResponseKinds and its text.
 */
namespace Ralsalor.Printing.EngravingDevices.Model.Responses
{
    public interface ISerialResponse
    {
        SerialResponseKinds Kind { get; }

        string Message { get; }
    }
}
