using Ralsalor.Printing.EngravingDevices.Model;
using Ralsalor.Printing.EngravingDevices.Model.Responses;

namespace Ralsalor.Printing.EngravingDevices.Factories.Responses
{
	public class DataResponseFactory : ISerialResponseFactory
	{
		public SerialResponseKinds Priority => SerialResponseKinds.DeviceStatus;

		/// <summary>
		/// Ordinal-by-culture prefix match on "&lt;I,00"; a null message throws.
		/// </summary>
		public bool Matches(string message) => message.StartsWith(@"<I,00");

		public ISerialResponse Create(string message) => new SerialResponse(Priority, message);
	}
}
