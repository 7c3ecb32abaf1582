using Ralsalor.Printing.EngravingDevices.Model;
using Ralsalor.Printing.EngravingDevices.Model.Responses;

namespace Ralsalor.Printing.EngravingDevices.Factories.Responses
{
	public class DataResponseFactory : ISerialResponseFactory
	{
		public SerialResponseKinds Priority => SerialResponseKinds.DeviceStatus;

		/// <summary>
		/// A GRBL status report as the parser reads it, "&lt;Idle|WPos:...&gt;": an opening bracket
		/// and the '|' after the state; a null message throws.
		/// </summary>
		public bool Matches(string message) => message.StartsWith(@"<") && message.Contains("|");

		public ISerialResponse Create(string message) => new SerialResponse(Priority, message);
	}
}
