/*
 * Event arguments carrying one double value, stored without any range check.
 */
using System;

namespace Ralsalor.Core.Events
{
    public class ProgressChangedEventArgs : EventArgs
    {
        public double Value { get; }

        public ProgressChangedEventArgs(double value)
        {
            Value = value;
        }
    }
}
