/*
 * Wraps a read result as a name, rows, column names and a validity flag. Instances come only from
 * Success, which marks them valid, or from the shared Failure value.
 */
using Ralsalor.Core.Models;
using System.Collections.Generic;

namespace Ralsalor.Business.Model.DataReaders
{
    /// <summary>
    /// Represents data reader result.
    /// </summary>
    public class DataResult : IDataResult
    {
        private readonly string _name;
        private readonly IList<IDataRow> _data;
        private readonly IList<string> _columnNames;
        private readonly bool _isValid;
        /// <summary>
        /// Failure uses zero-length arrays, so Data and ColumnNames can be read without a null
        /// check. Adding to them throws, because arrays behind IList are fixed-size.
        /// </summary>
        public static readonly DataResult Failure = new DataResult(string.Empty, new IDataRow[0], new string[0], false);

        /// <summary>
        /// Returns "success" <see cref="DataResult"/>
        /// </summary>
        /// <param name="name">Workseet name</param>
        /// <param name="data">Data</param>
        /// <param name="columnNames">Columns names (can be null).</param>
        public static DataResult Success(string name, IList<IDataRow> data, IList<string> columnNames)
        {
            // Stores the lists as passed, without copying them, so later changes by the caller
            // show through. columnNames may be null.
            return new DataResult(name, data, columnNames, true);
        }

        /// <summary>
        /// Private, so validity can only be set through Success or Failure.
        /// </summary>
        private DataResult(string name, IList<IDataRow> data, IList<string> columnNames, bool isValid)
        {
            _data = data;
            _columnNames = columnNames;
            _isValid = isValid;
            _name = name;
        }

        /// <inheritdoc/>
        public string Name =>  _name;

        /// <inheritdoc/>
        public IList<IDataRow> Data => _data;
        /// <inheritdoc/>
        public IList<string> ColumnNames =>  _columnNames;
        /// <inheritdoc/>
        public bool IsValid => _isValid;
    }
}
