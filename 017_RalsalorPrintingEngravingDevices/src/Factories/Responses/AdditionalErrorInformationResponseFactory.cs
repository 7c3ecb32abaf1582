/*
 * Claims serial lines that begin with "*Message from Falcon" (case-sensitive, culture-aware
 * comparison). It wraps them as additional device error information, keeping the text, which
 * SerialResponse trims.
 */
using Ralsalor.Printing.EngravingDevices.Model;
using Ralsalor.Printing.EngravingDevices.Model.Responses;

namespace Ralsalor.Printing.EngravingDevices.Factories.Responses
{
	public class AdditionalErrorInformationResponseFactory : ISerialResponseFactory
	{
		public SerialResponseKinds Priority => SerialResponseKinds.AdditionalDeviceErrorInformation;

		public bool Matches(string message) => message.StartsWith(@"*Message from Falcon");

		public ISerialResponse Create(string message) => new SerialResponse(Priority, message);
	}
}
