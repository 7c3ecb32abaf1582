/*
 * Claims lines starting with "Door state is", ignoring case, as door-state responses. It does not
 * decide whether the door is open, and the text is kept.
 */
using Ralsalor.Printing.EngravingDevices.Model;
using Ralsalor.Printing.EngravingDevices.Model.Responses;
using System;

namespace Ralsalor.Printing.EngravingDevices.Factories.Responses
{
	public class DoorStateResponseFactory : ISerialResponseFactory
	{
		public SerialResponseKinds Priority => SerialResponseKinds.DoorState;

		public bool Matches(string message) => message.StartsWith(@"Door state is", StringComparison.InvariantCultureIgnoreCase);

		public ISerialResponse Create(string message) => new SerialResponse(Priority, message);
	}
}
