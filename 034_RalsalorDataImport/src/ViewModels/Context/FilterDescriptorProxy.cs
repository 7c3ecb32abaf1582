using Telerik.Windows.Data;

namespace Ralsalor.DataImport.ViewModels.Context
{
    /// <summary>
    /// Stored form of one active field filter of a column.
    /// </summary>
    public class FilterDescriptorProxy
    {
        public FilterOperator Operator { get; set; }

        public object Value { get; set; }

        public bool IsCaseSensitive { get; set; }
    }
}
