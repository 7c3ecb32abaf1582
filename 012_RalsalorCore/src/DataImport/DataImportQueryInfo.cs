/*
 * Bundles a SQL query text with three lists of column names, grouped as integer, boolean and
 * string columns, for use by data-import code.
 */
using System.Collections.Generic;

namespace Ralsalor.Core.DataImport
{
	public class DataImportQueryInfo
    {
        /// <summary>
        /// All four arguments are stored as given: the lists are not copied, and nulls are not
        /// rejected.
        /// </summary>
        public DataImportQueryInfo(string sqlQuery, IList<string> integerColumns, IList<string> booleanColumns, IList<string> stringColumns)
        {
            SqlQuery = sqlQuery;
            IntegerColumns = integerColumns;
            BooleanColumns = booleanColumns;
            StringColumns = stringColumns;
        }

        public string SqlQuery { get; }

        public IList<string> IntegerColumns { get; }

        public IList<string> BooleanColumns { get; }

        public IList<string> StringColumns { get; }
    }
}
