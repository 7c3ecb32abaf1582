/*
 * Converts a device PrinterStatus response into the application's printer-status shape. The
 * constructor derives the error flag and looks up a localized message for the reported ErrorType
 * in a static table, throwing for types missing from it. The printing flag is copied as is, and
 * the ribbon properties return constants.
 */
namespace Ralsalor.Printing.MkSeriesDevices.Model
{
	using System;
	using System.Collections.Generic;
	using System.Globalization;
	using Core.Printing;
	using Properties;
	using Responses;

	/// <summary>
	/// Реализация интерфейса, отображающего состояние принтера
	/// </summary>
	public class MkPrinterStatus : IPrinterStatus
	{
		/// <summary>
		/// Built once for the type; each ErrorType passed to the constructor needs an entry here,
		/// or construction throws NotSupportedException.
		/// </summary>
		private static readonly IDictionary<ErrorType, string> _messages = new Dictionary<ErrorType, string>
		{
			{ErrorType.None, Resources.ErrorNone},
			{ErrorType.NoError, Resources.ErrorNoError},
			{ErrorType.ApplicatorDidNotReachTheUpperPosition, Resources.ErrorApplicatorDidNotReachTheUpperPosition},
			{ErrorType.ApplicatorDidNotReachTheLowerPosition, Resources.ErrorApplicatorDidNotReachTheLowerPosition},
			{ErrorType.VacuumPlateIsEmpty, Resources.ErrorVacuumPlateIsEmpty},
			{ErrorType.LabelNotDeposit, Resources.ErrorLabelNotDeposit},
			{ErrorType.HostStopError, Resources.ErrorHostStopError},
			{ErrorType.ReflectiveSensorBlocked, Resources.ErrorReflectiveSensorBlocked},
			{ErrorType.TampPad90Error, Resources.ErrorTampPad90Error},
			{ErrorType.TampPad0Error, Resources.ErrorTampPad0Error},
			{ErrorType.TableNotInFrontPosition, Resources.ErrorTableNotInFrontPosition},
			{ErrorType.TableNotInRearPosition, Resources.ErrorTableNotInRearPosition},
			{ErrorType.HeadLiftet, Resources.ErrorHeadLiftet},
			{ErrorType.HeadDown, Resources.ErrorHeadDown},
			{ErrorType.ScanresultNegative, Resources.ErrorScanresultNegative},
			{ErrorType.GlobalNetworkError, Resources.ErrorGlobalNetworkError},
			{ErrorType.CompressedAirError, Resources.ErrorCompressedAirError},
			{ErrorType.RfidError, Resources.ErrorRfidError},
			{ErrorType.SystemFault, Resources.ErrorSystemFault},
			{ErrorType.UsbError, Resources.ErrorUsbError},
			{ErrorType.StackerFull, Resources.ErrorStackerFull},
			{ErrorType.ApplicatorError, Resources.ErrorApplicatorError},
			{ErrorType.ProtocolErrorInvalidBarcodeData, Resources.ErrorProtocolErrorInvalidBarcodeData},
			{ErrorType.MemoryCardError, Resources.ErrorMemoryCardError},
			{ErrorType.PrintheadOpen, Resources.ErrorPrintheadOpen},
			{ErrorType.SynchronizationError, Resources.ErrorSynchronizationError},
			{ErrorType.OutOfRibbon, Resources.ErrorOutOfRibbon},
			{ErrorType.PppReloadRequired, Resources.ErrorPppReloadRequired},
			{ErrorType.HeatingVoltageProblem, Resources.ErrorHeatingVoltageProblem},
			{ErrorType.CutterJammed, Resources.ErrorCutterJammed},
			{ErrorType.LabelMaterialTooThick, Resources.ErrorLabelMaterialTooThick},
			{ErrorType.OutOfMemory, Resources.ErrorOutOfMemory},
			{ErrorType.OutOfPaper, Resources.ErrorOutOfPaper},
			{ErrorType.RibbonDectectedInThermalDirectMode, Resources.ErrorRibbonDectectedInThermalDirectMode},
			{ErrorType.RibonsaverMalfunction, Resources.ErrorRibonsaverMalfunction},
			{ErrorType.InputBufferOverflow, Resources.ErrorInputBufferOverflow},
			{ErrorType.PrintHeadOverheated, Resources.ErrorPrintHeadOverheated},
			{ErrorType.ExternalInputOutputError, Resources.ErrorExternalInputOutputError},
			{ErrorType.PrintHeadError, Resources.ErrorPrintHeadError},
			{ErrorType.PrintheadDamaged, Resources.ErrorPrintheadDamaged},
			{ErrorType.UnknownError1, Resources.ErrorUnknownError1},
			{ErrorType.UnknownError2, Resources.ErrorUnknownError2},
			{ErrorType.UnknownError3, Resources.ErrorUnknownError3}
		};
		private bool _isPrinting;
		private bool _isError;
		/// <summary>
		/// Fixed at construction; later changes through the IsError setter do not update
		/// ErrorMessage.
		/// </summary>
		private readonly string _error;
		public MkPrinterStatus(PrinterStatus status)
		{
			// A null status leaves IsError and IsPrinting false and ErrorMessage null rather than
			// throwing.
			if (status == null)
			{
				return;

			}
			// Only NoError counts as healthy; ErrorType.None differs from NoError, so it sets
			// IsError while still mapping to its own message.
			IsError = status.Error != ErrorType.NoError;
			if (_messages.ContainsKey(status.Error))
			{
				_error = _messages[status.Error];
			}
			else
			{
				// The message includes the unmapped value; IsError has already been assigned, but
				// the exception means no instance is returned.
				throw new NotSupportedException(
					string.Format(CultureInfo.InvariantCulture, Resources.ErrorUnexpectedState, status.Error));
			}
			IsPrinting = status.IsPrinting;
		}

		/// <summary>
		/// Во время печати
		/// </summary>
		public bool IsPrinting
		{
			get
			{
				return _isPrinting;
			}
			// Public setters let callers change the flags after construction independently of
			// ErrorMessage.
			set
			{
				_isPrinting = value;
			}
		}

		/// <summary>
		/// Есть ошибки
		/// </summary>
		public bool IsError
		{
			get
			{
				return _isError;
			}
			set
			{
				_isError = value;
			}
		}

		/// <summary>
		/// Статус ленты валиден
		/// </summary>
		/// <remarks>Для MK нет ленты для принтера!</remarks>
		public bool IsRibbonValid => true;

		/// <summary>
		/// Наименование ленты
		/// </summary>
		public string RibbonName => "MK200 prn";

		/// <summary>
		/// Заполненность ленты
		/// </summary>
		public int RibbonAmountInPercentages => 50;

		/// <summary>
		/// Null when built from a null status; otherwise the resource text for the reported error,
		/// including the NoError case.
		/// </summary>
		public string ErrorMessage => _error;
	}
}
