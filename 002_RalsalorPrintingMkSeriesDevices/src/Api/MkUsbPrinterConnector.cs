/*
 * USB connector for MK devices built on the shared USB base class. A request is written in full,
 * then one read collects the reply. When the reply length falls outside the expected range,
 * leftover input is drained so the next exchange does not see it, and the failure reports the
 * drained count.
 */
namespace Ralsalor.Printing.MkSeriesDevices.Api
{
	using System;
	using System.Globalization;
	using System.Linq;
	using Core.Printing;
	using Core.Wrappers;
	using Printing.Usb;
	using Printing.Usb.Connector;

	public class MkUsbPrinterConnector : UsbPrinterConnectorBase, IMkPrinterConnector
	{
		public MkUsbPrinterConnector(INativeFileAccessWrapper nativeFileAccessWrapper, ITaskFactoryWrapper taskFactoryWrapper, IPrinterConnectorTaskManagerService printerControllerTaskManagerService)
			: base(nativeFileAccessWrapper, taskFactoryWrapper, printerControllerTaskManagerService)
		{
		}

		protected override bool IsAsync()
		{
			return true;
		}

		public void SetConnectionData(string devicePath, int devicePort)
		{
			// The port argument is ignored; only the device path is used.
			SetDevicePath(devicePath);
		}

		protected override byte[] SendAndReadInternal(byte[] sendBuffer, int minReadAmount, int maxReadAmount)
		{
			lock (Locker)
			{
				var result = SendInternal(sendBuffer, 0, sendBuffer.Length);

				if (result != sendBuffer.Length)
				{
					throw new ApiException(
						string.Format(CultureInfo.InvariantCulture, Strings.UsbConnectorLessBytesWrittedError, result,
							sendBuffer.Length));
				}

				var data = new byte[maxReadAmount];
				var readAmount = ReadToBuffer(data, maxReadAmount);

				// For example, with min 4 and max 16, a 10-byte read returns ten bytes, while a
				// 2-byte read drains and throws.
				if (readAmount < minReadAmount || readAmount > maxReadAmount)
				{
					var drained = Drain();

					throw new ApiException(
						string.Format(CultureInfo.CurrentCulture, Strings.UsbConnectorReturnedInsufficientData, minReadAmount,
							maxReadAmount,
							readAmount, drained));
				}
				return data.Take(readAmount).ToArray();
			}
		}

		protected override int Drain()
		{
			var drained = 0;

			var readAmount = 0;
			// Keeps reading until a read yields zero bytes; a read exception ends the loop and
			// returns the total drained so far.
			do
			{
				try
				{
					readAmount = ReclusiveRead();
				}
				catch (Exception)
				{
					return drained;
				}
				drained += readAmount;
			} while (readAmount > 0);

			return drained;
		}
	}
}
