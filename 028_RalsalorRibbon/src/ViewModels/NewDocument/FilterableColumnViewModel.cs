/*
 * Holds one spreadsheet column's header, its position, and the values a user can tick in that
 * column's filter popup, each value wrapped in a FilterValueViewModel. Running the apply command
 * copies the ticked values into SelectedFilters, sets IsActive when at least one value is ticked,
 * and publishes a ColumnFilterAppliedEvent. Initialize restores the ticks from previously stored
 * column filters, matched by column index.
 */
using Prism.Commands;
using Prism.Events;
using Prism.Mvvm;
using Ralsalor.Core.ViewModels;
using Ralsalor.Core.Views.Behavior;
using Ralsalor.Ribbon.Events;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Ralsalor.Core.Helpers;

namespace Ralsalor.Ribbon.ViewModels.NewDocument
{
    /// <summary>
    /// Excel'den belge oluşturma işleminin dosya seçme adımı
    /// için DataGrid'lerdeki Header'ların üzerinde gezinti yapılan Thumb'ı 
    /// hazırlayıp gösteren ViewModel'dır.
    /// </summary>
    public class FilterableColumnViewModel : BindableBase, IFilterableColumnViewModel, IColumnViewModel
    {
        private readonly IEventAggregator eventAggregator;
        private bool isActive;
        private readonly string columnName;
        private readonly int index;
        private ObservableCollection<string> selectedFilters;
        private IList<FilterValueViewModel> filterValues;
        private readonly DelegateCommand applyCommand;

        public FilterableColumnViewModel(IEventAggregator eventAggregator,string columnName, int index, List<string> filterValues)
        {
            this.eventAggregator = eventAggregator;
            this.SelectedFilters = new ObservableCollection<string>();
            this.columnName = columnName;
            this.index = index;
            // Each value gets its own FilterValueViewModel, which starts unticked; a repeated
            // value in the list becomes a separate entry.
            this.FilterValues = filterValues.Select(e => new FilterValueViewModel(e)).ToList();
            this.applyCommand = new DelegateCommand(ApplyFilter);
        }

        private void ApplyFilter()
        {
            // SelectedFilters is rebuilt before the event is published, so the new selection is
            // already in place when the event goes out.
            RefreshSelectedFilters();

            // The event is published without a payload.
            eventAggregator.GetEvent<ColumnFilterAppliedEvent>().Publish();
        }

        public string Header => columnName;
        
        public int Index => index;

        public ObservableCollection<string> SelectedFilters
        {
            get => selectedFilters;
            set => selectedFilters = value;
        }

        private void RefreshSelectedFilters()
        {
            // The collection is cleared and refilled in place, so the same instance stays bound
            // rather than being replaced.
            SelectedFilters.Clear();
            SelectedFilters.AddRange(FilterValues.Where(e => e.IsSelected).Select(e => e.Value));
            // If "A" and "C" of three values are ticked, SelectedFilters becomes ["A","C"] and
            // IsActive becomes true; if none are ticked, SelectedFilters is empty and IsActive is
            // false.
            IsActive = SelectedFilters.Any();
        }

        public IList<FilterValueViewModel> FilterValues
        {
            get => filterValues;
            set => filterValues = value;
        }

        public bool IsActive
        {
            get => isActive;
            // Only RefreshSelectedFilters changes this, and SetProperty raises a notification only
            // when the value actually differs.
            private set => SetProperty(ref isActive, value);
        }

        public DelegateCommand ApplyCommand => applyCommand;

        public void Initialize(IList<Core.Models.IExcelColumnFilter> columnFilters)
        {
            // SingleOrDefault throws if more than one stored filter has this index. With no match,
            // the ticks and SelectedFilters are left as they are.
            var filter = columnFilters.SingleOrDefault(e => e.ColumnIndex == Index);
            if (filter == null)
                return;

            // Every value is overwritten, so any value not in the stored filter ends up unticked.
            foreach (var filterValue in FilterValues)
                filterValue.IsSelected = filter.FilterValues.Contains(filterValue.Value);

            RefreshSelectedFilters();
        }
    }
}
