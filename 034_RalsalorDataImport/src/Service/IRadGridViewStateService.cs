/*
 * Contract for saving and restoring Telerik RadGridView sort and column filter state. The Get
 * methods turn live sort and filter descriptors into lists of proxies and filter settings. The
 * Load methods apply saved lists back to the grid's descriptor collections, given the editable
 * column view models.
 */
using System.Collections.Generic;
using Ralsalor.DataImport.View.Behavior;
using Ralsalor.DataImport.ViewModels.Context;
using Telerik.Windows.Controls.GridView;
using Telerik.Windows.Data;

namespace Ralsalor.DataImport.Service
{
    public interface IRadGridViewStateService
    {
        IList<SortDescriptorProxy> GetSortState(IList<ColumnSortDescriptor> sortDescriptors);

        IList<FilterSetting> GetColumnFiltersState(CompositeFilterDescriptorCollection filterDescriptors);

        void LoadColumnFiltersState(
            CompositeFilterDescriptorCollection compositeFilterDescriptorCollection,
            IList<IEditableRadColumnViewModel> columnsCollection,
            IEnumerable<FilterSetting> savedSettings);

        void LoadSortState(
             SortDescriptorCollection sortDescriptorCollection,
             IList<IEditableRadColumnViewModel> columnsCollection,
             IList<SortDescriptorProxy> savedState);
    }
}
