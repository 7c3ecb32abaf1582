/*
 * Backs one setting on the marker step. The setting keeps a value object for hand input and may
 * instead be bound to a data column dropped on it. SelectedColumn is the hub: setting it updates
 * the derived column flags and name, the remove command's availability and manual editing, then
 * publishes SettingsChangedEvent with true. DropColumn is what the view's drop handler calls.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using Prism.Commands;
using Prism.Events;
using Prism.Mvvm;
using Ralsalor.Core.DataImport;
using Ralsalor.Core.Views.Behavior;
using Ralsalor.DataImport.Events;

namespace Ralsalor.DataImport.ViewModels.Steps
{
    /// <summary>
    /// One import setting, taken from a data column dropped onto it or from the value typed or
    /// chosen by hand. A new column marks it changed and announces the change, so the marker step
    /// validates again.
    /// </summary>
    public class MarkerSettingsViewModel : BindableBase, IMarkerSettingsViewModel
    {
        private readonly IEventAggregator _eventAggregator;
        private readonly string _heading;
        private readonly string _description;
        private readonly ISettingsValue _value;
        private readonly ObservableCollection<string> _validationErrors;
        private IRadColumnViewModel _selectedColumn;
        private bool _isChanged;
        private bool _isValid;
        private bool _isEnabled;
        private bool _isInManualEdit;

        public MarkerSettingsViewModel(IEventAggregator eventAggregator, string heading, string description, ISettingsValue value)
        {
            _eventAggregator = eventAggregator;
            _heading = heading;
            _description = description;
            _value = value;
            _validationErrors = new ObservableCollection<string>();
            // A new setting starts valid and enabled, with no column and not in manual edit.
            _isValid = true;
            _isEnabled = true;
            // Remove clears the column through the SelectedColumn setter, so clearing publishes
            // the change just as selecting does. It can run only while a column is selected.
            RemoveSelectedColumnCommand = new DelegateCommand(() => SelectedColumn = null, () => IsColumnSelected);
            StartManualEditCommand = new DelegateCommand(() => IsInManualEdit = true);
        }

        public virtual string DataTemplateName => "MarkerSettingsTemplate";

        /// <summary>
        /// Set by the SelectedColumn setter and never cleared here; it raises no notification of
        /// its own.
        /// </summary>
        public bool IsChanged => _isChanged;

        public bool IsValid
        {
            get => _isValid;
            set => SetProperty(ref _isValid, value);
        }

        public IList<string> ValidationErrors => _validationErrors;

        public bool IsColumnSelected => SelectedColumn != null;

        public bool IsNoColumnSelected => !IsColumnSelected;

        public string ColumnName => SelectedColumn?.Header;

        /// <summary>
        /// A selected column takes the place of the hand-edited value, so manual editing ends.
        /// </summary>
        public IRadColumnViewModel SelectedColumn
        {
            get => _selectedColumn;
            set
            {
                // Assigning the column already held does nothing, so no event is published.
                if (Equals(value, _selectedColumn))
                {
                    return;
                }

                _selectedColumn = value;
                // Clearing the column counts as a change too.
                _isChanged = true;
                // Only a real column ends manual editing. Clearing the column leaves the manual
                // edit state as it was.
                if (value != null)
                {
                    IsInManualEdit = false;
                }

                RaisePropertyChanged();
                RaisePropertyChanged(nameof(IsColumnSelected));
                RaisePropertyChanged(nameof(IsNoColumnSelected));
                RaisePropertyChanged(nameof(ColumnName));
                // Keeps the remove command's enabled state in step with the new selection.
                RemoveSelectedColumnCommand.RaiseCanExecuteChanged();
                _eventAggregator.GetEvent<SettingsChangedEvent>().Publish(true);
            }
        }

        public DelegateCommand RemoveSelectedColumnCommand { get; }

        public ISettingsValue Value => _value;

        public string Heading => _heading;

        public string Description => _description;

        public bool IsEnabled
        {
            get => _isEnabled;
            set => SetProperty(ref _isEnabled, value);
        }

        public DelegateCommand StartManualEditCommand { get; }

        public bool IsInManualEdit
        {
            get => _isInManualEdit;
            set => SetProperty(ref _isInManualEdit, value);
        }

        /// <summary>
        /// Takes the first column view model the dropped data carries, in any of its formats;
        /// other data is ignored.
        /// </summary>
        public void DropColumn(object sender, DragEventArgs e)
        {
            // Every format of the payload is tried, so the column is found whatever key the drag
            // source used, such as the interface full name that the column list uses.
            var column = e.Data.GetFormats()
                .Select(format => e.Data.GetData(format))
                .OfType<IRadColumnViewModel>()
                .FirstOrDefault();
            if (column == null)
            {
                return;
            }

            SelectedColumn = column;
            // Marked handled only after a column was taken, so other drops keep routing.
            e.Handled = true;
        }
    }
}
