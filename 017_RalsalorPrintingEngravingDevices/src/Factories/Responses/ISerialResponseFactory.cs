/*
 * Matches tests a raw serial message, Create turns it into a typed response, and Priority gives
 * the response kind.
 */
using Ralsalor.Printing.EngravingDevices.Api;
using Ralsalor.Printing.EngravingDevices.Model;
using Ralsalor.Printing.EngravingDevices.Model.Responses;

namespace Ralsalor.Printing.EngravingDevices.Factories.Responses;
public interface ISerialResponseFactory
{
    SerialResponseKinds Priority { get; }

    bool Matches(string message);
    ISerialResponse Create(string message);
}
