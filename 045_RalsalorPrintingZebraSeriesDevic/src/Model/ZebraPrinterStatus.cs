/*
 * Turns a Zebra host status reply into the generic printer status. Any of buffer full, head open,
 * paper out, ribbon out or paused counts as an error. Queued labels or formats count as printing.
 * Ribbon details are fixed values rather than read from the reply.
 */
using Ralsalor.Core.Printing;
using Ralsalor.Printing.ZebraSeriesDevices.Properties;
using Ralsalor.Printing.ZebraSeriesDevices.Responses;

namespace Ralsalor.Printing.ZebraSeriesDevices.Model {
	public class ZebraPrinterStatus : IPrinterStatus {
		private bool _isPrinting;
		private bool _isError;
		private readonly string _errorMessage;
		public ZebraPrinterStatus(HostStatus status) {
			// With no reply, both flags stay false and ErrorMessage stays null.
			if (status == null) {
				return;
			}
			IsError = status.BufferFull || status.HeadOpen || status.PaperOut || status.RibbonOut || status.Paused;
			// For example, a reply with 0 labels in the batch but 1 format in the receive buffer
			// still reports printing.
			IsPrinting = status.LabelsInBatch != 0 || status.FormatsInReceiveBuffer != 0;
			// Only one message is kept even when several conditions hold, checked in this order:
			// head open, paper out, ribbon out, buffer full, paused.
			if (status.HeadOpen) {
				_errorMessage = Resources.ErrorHeadOpen;
			}else if (status.PaperOut) {
				_errorMessage = Resources.ErrorMediaOut;
			}else if (status.RibbonOut) {
				_errorMessage = Resources.ErrorRibbonOut;
			}else if (status.BufferFull) {
				_errorMessage = Resources.ErrorBufferFull;
			}else if (status.Paused) {
				_errorMessage = Resources.ErrorPaused;
			}
		}

		public bool IsPrinting { get => _isPrinting; set => _isPrinting = value; }
		public bool IsError { get => _isError; set => _isError = value; }

		public bool IsRibbonValid {
			get {
				return true;
			}
		}
		public string RibbonName {
			get {
				return string.Empty;
			}
		}
		public int RibbonAmountInPercentages {
			get {
				return 50;
			}
		}
		public string ErrorMessage {
			get {
				return _errorMessage;
			}
		}
	}
}
