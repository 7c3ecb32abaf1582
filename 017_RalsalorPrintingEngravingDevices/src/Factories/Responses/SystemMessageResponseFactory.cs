/*
 * Wraps lines starting with "$SH" (case-sensitive) as system messages; "$S" alone or "$sh" does
 * not match.
 */
using Ralsalor.Printing.EngravingDevices.Model;
using Ralsalor.Printing.EngravingDevices.Model.Responses;

namespace Ralsalor.Printing.EngravingDevices.Factories.Responses
{
	public class SystemMessageResponseFactory : ISerialResponseFactory
	{
		public SerialResponseKinds Priority => SerialResponseKinds.SystemMessage;

		public bool Matches(string message) => message.StartsWith(@"$SH");

		public ISerialResponse Create(string message) => new SerialResponse(Priority, message);
	}
}
