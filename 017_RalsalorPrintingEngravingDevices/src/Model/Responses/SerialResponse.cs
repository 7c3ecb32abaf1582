/*
 * Pairs a response kind with its message text, which is trimmed at construction.
 */
using Ralsalor.Printing.EngravingDevices.Model;

namespace Ralsalor.Printing.EngravingDevices.Model.Responses
{
	public class SerialResponse : ISerialResponse
	{
		private readonly SerialResponseKinds _kind;
		private readonly string _message;

		public SerialResponseKinds Kind => _kind;

		public string Message => _message;

		public SerialResponse(SerialResponseKinds kind, string message)
		{
			_kind = kind;
			// Strips CR, LF and spaces from both ends, so "ok\r\n" becomes "ok". Tabs stay, and a
			// null message throws.
			_message = message.Trim(new[] {'\r', '\n', ' '});
		}
	}
}
