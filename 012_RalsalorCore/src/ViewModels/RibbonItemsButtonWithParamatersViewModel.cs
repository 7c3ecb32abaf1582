/*
 * The base class for ribbon controls that pick one item from a list, where each item carries a
 * typed value. Setting SelectedItem copies that item's CommandParameter into Parameter. When an
 * aggregator is given, SettingsChangedEvent<T> selects the item whose parameter equals the
 * announced value. ComboCommand and MaxWidth are set only by the second constructor.
 */
using System.Collections.ObjectModel;
using System.Linq;
using Prism.Commands;
using Prism.Events;
using Ralsalor.Core.Events;

namespace Ralsalor.Core.ViewModels
{
    public class RibbonItemsButtonWithParamatersViewModel<T, TItem> : RibbonButtonViewModel where TItem : IItemWithParamater<T>
    {
        #region fields

        private TItem _selectedItem;
        private T _parameter;

        #endregion fields

        #region properties

        public ObservableCollection<TItem> Items { get; set; }

        public DelegateCommand<T> ComboCommand { get; private set; }

        #endregion properties

        #region constructors

        public RibbonItemsButtonWithParamatersViewModel(int? selectedItemIndex, IEventAggregator eventAggregator, params TItem[] items)
        {
            Items = new ObservableCollection<TItem>(items);

            // The index is applied to the array. An out-of-range index throws
            // IndexOutOfRangeException, and null leaves nothing selected with Parameter at
            // default(T).
            if (selectedItemIndex != null)
                SelectedItem = items[selectedItemIndex.Value];

            if (eventAggregator != null)
                eventAggregator.GetEvent<SettingsChangedEvent<T>>()?.Subscribe(UpdateCombo);
        }

        public RibbonItemsButtonWithParamatersViewModel(int maxWidth, int? selectedItemIndex, DelegateCommand<T> command, IEventAggregator eventAggregator, params TItem[] items) : this(selectedItemIndex, eventAggregator, items)
        {
            ComboCommand = command;
            MaxWidth = maxWidth;
        }

        #endregion constructors

        #region methods

        protected virtual void UpdateCombo(T parameter)
        {
            // If no item matches, the selection clears. Example: with item parameters 1, 2, 3 and
            // an announced 5, SelectedItem becomes null and Parameter becomes default(T).
            SelectedItem = Items.FirstOrDefault(x => Equals(x.CommandParameter, parameter));
        }

        /// <summary>
        /// A hook for subclasses, called after every real selection change.
        /// </summary>
        protected virtual void OnSectionChanged()
        {

        }

        #endregion methods

        public TItem SelectedItem
        {
            get { return _selectedItem; }
            set
            {
                // Reselecting the current item returns at once, with no notifications and no hook
                // call.
                if (Equals(SelectedItem, value)) { return; }
                _selectedItem = value;
                T newParameter;
                if (Equals(SelectedItem, null))
                    newParameter = default(T);
                else
                    newParameter = SelectedItem.CommandParameter;

                // Parameter is updated before the SelectedItem notification, so SelectedItem
                // listeners already see the matching Parameter.
                Parameter = newParameter;
                RaisePropertyChanged(nameof(SelectedItem));

                OnSectionChanged();
            }
        }

        public T Parameter
        {
            get { return _parameter; }
            set
            {
                // The setter is public. Setting Parameter directly does not change SelectedItem.
                if (!Equals(_parameter, value))
                {
                    _parameter = value;
                    RaisePropertyChanged(nameof(Parameter));
                }
            }
        }
    }
}
