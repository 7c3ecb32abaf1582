/*
 * Wraps a list of data rows as an IParsedData, keeping the list given.
 */
using System.Collections.Generic;

namespace Ralsalor.Core.DataImport
{
	public class ParsedData : IParsedData
	{
		public ParsedData(IList<IDataRow> rows)
		{
			Rows = rows;
		}

		public IList<IDataRow> Rows { get; }
	}
}
