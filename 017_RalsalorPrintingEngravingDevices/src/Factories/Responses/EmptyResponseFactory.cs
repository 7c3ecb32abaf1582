/*
 * Treats a line as empty when nothing but newlines remains after trimming them. "\n\n" matches,
 * while "\r\n" or " " does not, and a null line throws.
 */
using Ralsalor.Printing.EngravingDevices.Model;
using Ralsalor.Printing.EngravingDevices.Model.Responses;

namespace Ralsalor.Printing.EngravingDevices.Factories.Responses
{
	public class EmptyResponseFactory : ISerialResponseFactory
	{
		public SerialResponseKinds Priority => SerialResponseKinds.None;

		public bool Matches(string message) => string.IsNullOrEmpty(message.Trim('\n'));

		public ISerialResponse Create(string message) => new SerialResponse(Priority, message);
	}
}
