/*
 * Turns a GRBL alarm line into a localized alarm text. The constructor takes the first number in
 * the message, casts it to GrblAlarmCodes and looks it up in a fixed table of resource strings.
 * ErrorMessage stays empty when no number is found or when the code has no table entry.
 */
using Ralsalor.Printing.EngravingDevices.Enums;
using Ralsalor.Printing.EngravingDevices.Properties;
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace Ralsalor.Printing.EngravingDevices.Events
{
	public sealed class AlarmEventArgs : EventArgs
	{
		private readonly IDictionary<GrblAlarmCodes, string> _errorDictionary = new Dictionary<GrblAlarmCodes, string>
		{
			{GrblAlarmCodes.None, string.Empty},
			{GrblAlarmCodes.HardLimit, Resources.AlarmCodeHardLimit},
			{GrblAlarmCodes.SoftLimitAlarm, Resources.AlarmCodeSoftLimitAlarm},
			{GrblAlarmCodes.ResetInMotion, Resources.AlarmCodeResetInMotion},
			{GrblAlarmCodes.InvalidProbeState, Resources.AlarmCodeInvalidProbeState},
			{GrblAlarmCodes.ProbeDidNotContactWork, Resources.AlarmCodeProbeDidNotContactWork},
			{GrblAlarmCodes.HomingCycleReset, Resources.AlarmCodeHomingCycleReset},
			{GrblAlarmCodes.DoorOpenedDuringHoming, Resources.AlarmCodeDoorOpenedDuringHoming},
			{GrblAlarmCodes.PullOffFailedToClearLimitSwitch, Resources.AlarmCodePullOffFailedToClearLimitSwitch},
			{GrblAlarmCodes.CouldNotFindLimitSwitch, Resources.AlarmCodeCouldNotFindLimitSwitch}
		};

		/// <summary>
		/// Matches the first run of one to three digits that starts with 1–9, so "ALARM:9" gives
		/// "9" and "ALARM:10" gives "10". With at most three digits, int.Parse cannot overflow.
		/// </summary>
		private readonly string _alarmRegexPattern = @"[1-9][0-9]?[0-9]?";
		private readonly string _unexpectedErrorMessage;

		public AlarmEventArgs(string message)
		{
			_unexpectedErrorMessage = string.Empty;

			var match = Regex.Match(message, _alarmRegexPattern);

			if (!match.Success)
			{
				return;
			}

			var alarmCode = (GrblAlarmCodes)int.Parse(match.Value);

			if (!_errorDictionary.TryGetValue(alarmCode, out var alarmMessage))
			{
				return;
			}

			_unexpectedErrorMessage = alarmMessage;
		}

		public string ErrorMessage => _unexpectedErrorMessage;
	}
}
