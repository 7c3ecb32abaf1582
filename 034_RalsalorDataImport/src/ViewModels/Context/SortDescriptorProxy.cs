using System.ComponentModel;

namespace Ralsalor.DataImport.ViewModels.Context
{
    /// <summary>
    /// Stored form of one grid sort: the column's unique name and the direction.
    /// </summary>
    public class SortDescriptorProxy
    {
        public string Member { get; set; }

        public ListSortDirection SortDirection { get; set; }
    }
}
