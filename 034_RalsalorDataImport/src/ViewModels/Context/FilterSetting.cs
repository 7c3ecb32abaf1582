using System.Collections.Generic;
using Telerik.Windows.Data;

namespace Ralsalor.DataImport.ViewModels.Context
{
    /// <summary>
    /// Stored filter state of one grid column: the distinct values ticked and up to two field
    /// filters; a null filter was inactive when saved.
    /// </summary>
    public class FilterSetting
    {
        public string ColumnUniqueName { get; set; }

        public IList<object> SelectedDistinctValues { get; } = new List<object>();

        public FilterDescriptorProxy Filter1 { get; set; }

        public FilterDescriptorProxy Filter2 { get; set; }

        public FilterCompositionLogicalOperator FieldFilterLogicalOperator { get; set; }
    }
}
