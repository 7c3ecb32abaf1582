/*
 * Maps a device error line to a localized text. The first number in the message is cast to
 * FalconErrorCodes and looked up in a resource table. ErrorMessage stays empty when no number
 * matches or when the code is not in the table.
 */
using Ralsalor.Printing.EngravingDevices.Enums;
using Ralsalor.Printing.EngravingDevices.Properties;
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace Ralsalor.Printing.EngravingDevices.Events
{
	public sealed class ErrorMessageEventArgs : EventArgs
	{
		private readonly string _unexpectedErrorMessage;

		private readonly IDictionary<FalconErrorCodes, string> _errorDictionary = new Dictionary<FalconErrorCodes, string>
		{
			{FalconErrorCodes.None, string.Empty},
			{FalconErrorCodes.AbnormalAngleData, Resources.ErrorCodeAbnormalAngleData},
			{FalconErrorCodes.NoGCodeOnExternalCard, Resources.ErrorCodeNoGCodeOnExternalCard},
			{FalconErrorCodes.HighCpuTemperature, Resources.ErrorCodeHighCpuTemperature},
			{FalconErrorCodes.UnsealedState, Resources.ErrorCodeUnsealedState},
			{FalconErrorCodes.AbnormalAirPump, Resources.ErrorCodeAbnormalAirPump}
		};

		/// <summary>
		/// A leading zero is skipped, so in "error:05" the match is "5". A null message makes
		/// Regex.Match throw.
		/// </summary>
		private readonly string _errorRegexPattern = @"[1-9][0-9]?[0-9]?";

		public ErrorMessageEventArgs(string errorMessage)
		{
			_unexpectedErrorMessage = string.Empty;

			var match = Regex.Match(errorMessage, _errorRegexPattern);

			if (!match.Success)
			{
				return;
			}

			var errorCode = (FalconErrorCodes)int.Parse(match.Value);

			if (!_errorDictionary.TryGetValue(errorCode, out var errMessage))
			{
				return;
			}

			_unexpectedErrorMessage = errMessage;
		}

		public string ErrorMessage => _unexpectedErrorMessage;
	}
}
