// Stand-in for Prism (Prism.Common), written from the project's callers.
using System.Collections.Generic;
using System.ComponentModel;

namespace Prism.Common
{
    /// <summary>
    /// A value that tells when it changes (a view's region context).
    /// </summary>
    public class ObservableObject<T> : INotifyPropertyChanged
    {
        private T _value;

        public event PropertyChangedEventHandler PropertyChanged;

        public T Value
        {
            get => _value;
            set
            {
                if (EqualityComparer<T>.Default.Equals(_value, value))
                {
                    return;
                }

                _value = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Value)));
            }
        }
    }
}
