/*
 * Reads a door-state line as open only if it ends with uppercase "OPEN", because EndsWith here is
 * case-sensitive.
 */
using System;

namespace Ralsalor.Printing.EngravingDevices.Events
{
	public sealed class DoorStateEventArgs : EventArgs
	{
		private readonly bool _isOpen;

		public DoorStateEventArgs(string message)
		{
			_isOpen = message.EndsWith("OPEN");
		}

		public bool IsOpen => _isOpen;
	}
}
