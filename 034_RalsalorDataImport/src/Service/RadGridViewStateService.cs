/*
 * Converts the sort and column filter state of a Telerik RadGridView to and from plain proxy
 * objects so the state can be stored and reapplied later. The Get methods read the grid's
 * descriptors into proxies keyed by column UniqueName. The Load methods first clear the grid's
 * collection and then rebuild descriptors by matching each saved name against the supplied column
 * view models. A saved name with no matching column is skipped without error.
 */
using System.Collections.Generic;
using System.Linq;
using Ralsalor.Core.Views.Behavior;
using Ralsalor.DataImport.View.Behavior;
using Ralsalor.DataImport.ViewModels.Context;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.GridView;
using Telerik.Windows.Data;

namespace Ralsalor.DataImport.Service
{
    public class RadGridViewStateService : IRadGridViewStateService
    {
        public IList<SortDescriptorProxy> GetSortState(IList<ColumnSortDescriptor> sortDescriptors)
        {
            // The proxy list keeps the order of the descriptor collection, so a reload adds the
            // sorts back in the same order.
            return sortDescriptors.Select(desc => new SortDescriptorProxy
            {
                Member = desc.Column.UniqueName,
                SortDirection = desc.SortDirection
            }).ToList();
        }

        public void LoadSortState(SortDescriptorCollection sortDescriptorCollection, IList<IEditableRadColumnViewModel> columnsCollection, IList<SortDescriptorProxy> savedState)
        {
            // The clear comes before the null check, so a null saved state leaves the grid with no
            // sorting at all.
            sortDescriptorCollection.Clear();
            if (savedState == null)
            {
                return;
            }

            foreach (var sortDescriptorProxy in savedState)
            {
                // Matching is by UniqueName and the first match wins when names repeat.
                var column = columnsCollection.FirstOrDefault(c => c.UniqueName == sortDescriptorProxy.Member);
                if(column == null)
                {
                    continue;
                }

                var sortDescriptor = new ColumnSortDescriptor
                {
                    Column = (GridViewColumn)column.Column,
                    SortDirection = sortDescriptorProxy.SortDirection
                };
                sortDescriptorCollection.Add(sortDescriptor);
            }
        }

        public IList<FilterSetting> GetColumnFiltersState(CompositeFilterDescriptorCollection filterDescriptors)
        {
            var result = new List<FilterSetting>();

            foreach (var filterDescriptor in filterDescriptors)
            {
                // Only column filter descriptors are captured; any other kind of descriptor in the
                // composite collection is ignored.
                if (filterDescriptor is IColumnFilterDescriptor)
                {
                    var columnFilterDescriptor = (IColumnFilterDescriptor)filterDescriptor;

                    var setting = new FilterSetting { ColumnUniqueName = columnFilterDescriptor.Column.UniqueName };
                    foreach (var distinctValue in columnFilterDescriptor.DistinctFilter.DistinctValues)
                    {
                        setting.SelectedDistinctValues.Add(distinctValue);
                    }

                    var fieldFilterDescriptor = columnFilterDescriptor.FieldFilter;
                    // An inactive field filter is stored as null, which SetFilter later treats as
                    // nothing to restore.
                    setting.Filter1 = GetFilterSetting(fieldFilterDescriptor.Filter1);
                    setting.FieldFilterLogicalOperator = fieldFilterDescriptor.LogicalOperator;
                    setting.Filter2 = GetFilterSetting(fieldFilterDescriptor.Filter2);

                    result.Add(setting);
                }
            }

            return result;
        }

        private static FilterDescriptorProxy GetFilterSetting(OperatorValueFilterDescriptorBase filterDescriptor)
        {
            // Returning null for inactive descriptors keeps their operator and value out of the
            // saved state.
            if (!filterDescriptor.IsActive)
            {
                return null;
            }

            return new FilterDescriptorProxy
            {
                Operator = filterDescriptor.Operator,
                Value = filterDescriptor.Value,
                IsCaseSensitive = filterDescriptor.IsCaseSensitive
            };
        }

        public void LoadColumnFiltersState(CompositeFilterDescriptorCollection compositeFilterDescriptorCollection, IList<IEditableRadColumnViewModel> columnsCollection, IEnumerable<FilterSetting> savedSettings)
        {
            // Notifications stay suspended while the filters are rebuilt, so listeners see one
            // change at the end instead of one per edit; both exits resume them.
            compositeFilterDescriptorCollection.SuspendNotifications();
            compositeFilterDescriptorCollection.Clear();
            if (savedSettings == null)
            {
                compositeFilterDescriptorCollection.ResumeNotifications();
                return;
            }

            foreach (var filterSetting in savedSettings)
            {
                var column = columnsCollection.FirstOrDefault(c => c.UniqueName == filterSetting.ColumnUniqueName);
                if (column == null)
                {
                    continue;
                }

                // The column's existing filter descriptor is updated in place, with saved distinct
                // values added to it.
                var columnFilterDescriptor = column.ColumnFilterDescriptor;
                foreach (var distinctValue in filterSetting.SelectedDistinctValues)
                {
                    columnFilterDescriptor.DistinctFilter.AddDistinctValue(distinctValue);
                }

                var fieldFilterDescriptor = columnFilterDescriptor.FieldFilter;
                SetFilter(fieldFilterDescriptor.Filter1, filterSetting.Filter1);
                // The logical operator is restored even when one or both saved field filters are
                // null.
                fieldFilterDescriptor.LogicalOperator = filterSetting.FieldFilterLogicalOperator;
                SetFilter(fieldFilterDescriptor.Filter2, filterSetting.Filter2);
            }

            compositeFilterDescriptorCollection.ResumeNotifications();
        }

        private static void SetFilter(OperatorValueFilterDescriptorBase filterDescriptor, FilterDescriptorProxy filterSetting)
        {
            // A null saved filter leaves the grid's descriptor exactly as it was.
            if (filterSetting == null)
            {
                return;
            }

            filterDescriptor.Operator = filterSetting.Operator;
            filterDescriptor.Value = filterSetting.Value;
            filterDescriptor.IsCaseSensitive = filterSetting.IsCaseSensitive;
        }
    }
}
