/*
 * Classifies lines starting with lowercase "ok" as success. The prefix test also accepts longer
 * text such as "okay", while "OK" does not match.
 */
using Ralsalor.Printing.EngravingDevices.Model;
using Ralsalor.Printing.EngravingDevices.Model.Responses;


namespace Ralsalor.Printing.EngravingDevices.Factories.Responses
{
	public class SuccessResponseFactory : ISerialResponseFactory
	{
		public SerialResponseKinds Priority => SerialResponseKinds.Success;

		public bool Matches(string message) => message.StartsWith(@"ok");

		public ISerialResponse Create(string message) => new SerialResponse(Priority, message);
	}
}
