using Prism.Events;
using Prism.Mvvm;
using Ralsalor.DataImport.Events;

namespace Ralsalor.DataImport.ViewModels.Steps
{
    /// <summary>
    /// Value of one import setting. A new value marks it changed and announces the change, so the
    /// marker step validates again.
    /// </summary>
    public abstract class SettingsValue : BindableBase
    {
        private readonly IEventAggregator _eventAggregator;
        private string _value;
        private bool _isChanged;

        protected SettingsValue(IEventAggregator eventAggregator)
        {
            _eventAggregator = eventAggregator;
        }

        public bool IsChanged
        {
            get => _isChanged;
            set => SetProperty(ref _isChanged, value);
        }

        public string Value
        {
            get => _value;
            set
            {
                if (value == _value)
                {
                    return;
                }

                _value = value;
                IsChanged = true;
                RaisePropertyChanged();
                _eventAggregator.GetEvent<SettingsChangedEvent>().Publish(true);
            }
        }
    }
}
