/*
 * Claims any line starting with "error" (case-sensitive) and wraps it as a GRBL error. This
 * includes the "error:" lines that DeviceErrorResponseFactory also claims.
 */
using Ralsalor.Printing.EngravingDevices.Model;
using Ralsalor.Printing.EngravingDevices.Model.Responses;

namespace Ralsalor.Printing.EngravingDevices.Factories.Responses
{
	public class GrblErrorResponseFactory : ISerialResponseFactory
	{
		public SerialResponseKinds Priority => SerialResponseKinds.GrblError;

		public bool Matches(string message) => message.StartsWith(@"error");

		public ISerialResponse Create(string message) => new SerialResponse(Priority, message);
	}
}
