using System.Text.RegularExpressions;
using Ralsalor.Printing.EngravingDevices.Model;
using Ralsalor.Printing.EngravingDevices.Model.Responses;

namespace Ralsalor.Printing.EngravingDevices.Factories.Responses
{
	public sealed class DeviceIdentityResponseFactory : ISerialResponseFactory
	{
		/// <summary>
		/// Expects "$I=" followed by three semicolon-separated fields, the middle one ending in
		/// "-d.d.d"; the dots are unescaped and match any character.
		/// </summary>
		private static readonly Regex FalconIdentityResponseRegex = new Regex
		(
			@"^\$I\=(?<VendorId>\w*)\;(?<Version>\w*\-\d.\d.\d)\;(?<MachineCode>\w*)$",
			RegexOptions.CultureInvariant | RegexOptions.Compiled
		);

		/// <summary>
		/// The lines of the "$I" reply that FalconResponseParser reads: version, options, software
		/// versions (each also in angle brackets) and the PROCESS SET-ID line. "PROCESSDETAILS" lines
		/// are not claimed, so they never reach the parser's PROCESS check.
		/// </summary>
		private static readonly Regex SystemInformationLineRegex = new Regex
		(
			@"^(<?(VER:|OPT:|software versions:)|PROCESS\b)",
			RegexOptions.CultureInvariant | RegexOptions.Compiled
		);

		public SerialResponseKinds Priority => SerialResponseKinds.DeviceIdentity;

		/// <summary>
		/// Null-safe, unlike the other factories. Any "$I=" line is claimed, even one the regex
		/// then rejects.
		/// </summary>
		public bool Matches(string message) => 
			!(message is null) 
			&& (message.StartsWith("$I=",System.StringComparison.Ordinal) || SystemInformationLineRegex.IsMatch(message));
		
		/// <summary>
		/// A "$I=" line that doesn't match the regex still yields an identity response, but its text
		/// is replaced by a warning message.
		/// </summary>
		public ISerialResponse Create(string message) => new SerialResponse
		(
			Priority,
			FalconIdentityResponseRegex.IsMatch(message) || SystemInformationLineRegex.IsMatch(message)
				? message 
				: "Received corrupted response. Check your firmware version!"
		);

	}
}
