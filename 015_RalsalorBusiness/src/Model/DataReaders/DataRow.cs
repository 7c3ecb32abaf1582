using System.Collections.ObjectModel;
using System.Collections.Generic;

namespace Ralsalor.Business.Model.DataReaders
{
    /// <summary>
    /// One row of cell text; the counts of property and description rows stay zero unless the
    /// second constructor is used.
    /// </summary>
    public class DataRow : IDataRow, Ralsalor.Core.DataImport.IDataRow
    {
        private readonly int frontRows;
        private readonly int backRows;
        private readonly ObservableCollection<string> data;

        /// <inheritdoc/>
        public int FrontRows => frontRows;
        /// <inheritdoc/>
        public int BackRows => backRows;

        /// <summary>
        /// Creates new instance of <see cref="DataRow"/>
        /// </summary>
        /// <param name="data">Row data</param>
        public DataRow(params string[] data)
        {
            // Copies the given cells into an observable list, so changes to the array after
            // construction do not reach the row.
            this.data = new  ObservableCollection<string>(data);
        }

        /// <summary>
        /// Creates new instance of <see cref="DataRow"/>
        /// </summary>
        /// <param name="frontRows">Count of property rows</param>
        /// <param name="backRows">Count of description rows</param>
        /// <param name="data">Row data</param>
        public DataRow(int frontRows, int backRows, params string[] data)
        {
            this.frontRows = frontRows;
            this.backRows = backRows;
            this.data = new ObservableCollection<string>(data);
        }

        public ObservableCollection<string> Data => data;
        /// <summary>
        /// Same list as Data, exposed through the interface type.
        /// </summary>
        public IList<string> RowData => Data;
    }
}
