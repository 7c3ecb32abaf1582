/*
 * Extends the standard PropertyChangedEventArgs with a Refresh flag; handlers typed for the base
 * class must cast to read it.
 */
using System.ComponentModel;

namespace Ralsalor.Core.Events.Args
{
    public class PropertyChangedWithRefreshEventArgs : PropertyChangedEventArgs
    {
        public PropertyChangedWithRefreshEventArgs(string propertyName, bool refresh)
            : base(propertyName)
        {
            Refresh = refresh;
        }

        public bool Refresh { get; }
    }
}
