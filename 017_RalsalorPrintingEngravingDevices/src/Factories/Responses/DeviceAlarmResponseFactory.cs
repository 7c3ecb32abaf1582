/*
 * Claims lines beginning with "ALARM" in any letter case, so "alarm:1" and "ALARM:1" both match,
 * and wraps them as device alarm responses. A null line throws.
 */
using Ralsalor.Printing.EngravingDevices.Model;
using Ralsalor.Printing.EngravingDevices.Model.Responses;
using System;

namespace Ralsalor.Printing.EngravingDevices.Factories.Responses
{
	public class DeviceAlarmResponseFactory : ISerialResponseFactory
	{
		public SerialResponseKinds Priority => SerialResponseKinds.DeviceAlarm;

		public bool Matches(string message) => message.StartsWith("ALARM", StringComparison.InvariantCultureIgnoreCase);

		public ISerialResponse Create(string message) => new SerialResponse(Priority, message);
	}
}
