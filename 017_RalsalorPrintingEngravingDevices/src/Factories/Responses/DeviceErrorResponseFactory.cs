/*
 * Wraps lines beginning with "error:" as device errors. Such lines also satisfy
 * GrblErrorResponseFactory's "error" prefix; the factories are handed to the adapter sorted by
 * Priority.
 */
using Ralsalor.Printing.EngravingDevices.Model;
using Ralsalor.Printing.EngravingDevices.Model.Responses;

namespace Ralsalor.Printing.EngravingDevices.Factories.Responses
{
	public class DeviceErrorResponseFactory : ISerialResponseFactory
	{
		public SerialResponseKinds Priority => SerialResponseKinds.DeviceError;

		public bool Matches(string message) => message.StartsWith(@"error:");

		public ISerialResponse Create(string message) => new SerialResponse(Priority, message);
	}
}
