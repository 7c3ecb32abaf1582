/*
 * Carries a received data string, unchanged, to event handlers.
 */
using System;

namespace Ralsalor.Printing.EngravingDevices.Events
{
	public sealed class DataReceivedEventArgs : EventArgs
	{
		private readonly string _data;

		public DataReceivedEventArgs(string data) => _data = data;

		public string Data => _data;
	}
}
