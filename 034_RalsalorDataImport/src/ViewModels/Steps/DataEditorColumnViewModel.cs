/*
 * Represents one part of a new-column expression: either a source column, identified by its
 * position and able to pad, or a constant text entry that accepts typed text. Changes to text or
 * padding raise property notifications and publish ColumnEditorSettingsUpdatedEvent, which the
 * data editing step uses to rebuild its preview. The equality guards keep unchanged values from
 * publishing. Apart from Name, which can be reassigned, identity and capabilities are fixed at
 * construction.
 */
using Prism.Events;
using Prism.Mvvm;
using Ralsalor.DataImport.Events;
using Ralsalor.DataImport.Properties;
using System.Collections.ObjectModel;

namespace Ralsalor.DataImport.ViewModels.Steps
{
    public class DataEditorColumnViewModel : BindableBase, IDataEditorColumnViewModel
    {
        private const char DefaultPaddingChar = '0';
        private string _text;
        private bool _isPaddingEnabled;
        private char _paddingChar;
        private bool _isLeftPadding;
        private readonly IEventAggregator _eventAggregator;
        private readonly ObservableCollection<PaddingDirection> _paddingDirections;
        private string _name;
        private readonly int _index;
        private readonly bool _canTypeText;
        private readonly bool _canManagePadding;
        private readonly DataEditorColumnType _columnType;

        public DataEditorColumnViewModel(string name, int index, bool canTypeText, DataEditorColumnType columnType, IEventAggregator eventAggregator)
        {
            Name = name;
            _canTypeText = canTypeText;
            // Typing text and managing padding are exclusive: constant text parts cannot pad, and
            // source column parts cannot take text.
            _canManagePadding = !canTypeText;
            _columnType = columnType;
            _eventAggregator = eventAggregator;
            _index = index;
            // The aggregator is assigned first, so these property assignments already publish the
            // update event. The padding char goes from '\0' to '0', and left padding goes from
            // false to true.
            PaddingChar = DefaultPaddingChar;
            IsLeftPadding = true;

            var left = new PaddingDirection(Resources.PaddingLeftLabel, true);
            var right = new PaddingDirection(Resources.PaddingRightLabel, false);
            _paddingDirections = new ObservableCollection<PaddingDirection>
            {
                left,
                right
            };
        }

        /// <summary>
        /// The copy has the same name, index, type and capabilities, but starts with default
        /// padding ('0', left, disabled) and no text.
        /// </summary>
        public DataEditorColumnViewModel Copy()
        {
            return new DataEditorColumnViewModel(Name, Index, CanTypeText, ColumnType, _eventAggregator);
        }

        public ObservableCollection<PaddingDirection> PaddingDirections { get { return _paddingDirections; } }

        public string Name
        {
            get { return _name; }
            // No change notification is raised; the editing step renames parts through this
            // setter.
            set { _name = value; }
        }
        public int Index { get { return _index; } }
        public bool CanTypeText { get { return _canTypeText; } }
        public bool CanManagePadding { get { return _canManagePadding; } }
        public DataEditorColumnType ColumnType { get { return _columnType; } }

        private void PublishColumnEditorUpdatedEvent()
        {
            // Nothing is published without an aggregator or event. The payload is true for every
            // change.
            _eventAggregator?.GetEvent<ColumnEditorSettingsUpdatedEvent>()?.Publish(true);
        }

        public string Text
        {
            get { return _text; }
            set
            {
                if (value == _text) return;
                _text = value;
                RaisePropertyChanged();
                PublishColumnEditorUpdatedEvent();

            }
        }
        public bool IsPaddingEnabled 
        { 
            get { return _isPaddingEnabled; }
            set
            {
                if (value == _isPaddingEnabled) return;
                _isPaddingEnabled = value;
                RaisePropertyChanged();
                PublishColumnEditorUpdatedEvent();
            }
        }

        public char PaddingChar
        {
            get { return _paddingChar; }
            set
            {
                if (value == _paddingChar) return;
                _paddingChar = value;
                RaisePropertyChanged();
                PublishColumnEditorUpdatedEvent();
            }
        }

        public bool IsLeftPadding
        {
            get { return _isLeftPadding; }
            set
            {
                if (value == _isLeftPadding) return;
                _isLeftPadding = value;
                RaisePropertyChanged();
                PublishColumnEditorUpdatedEvent();
            }
        }
    }
}
