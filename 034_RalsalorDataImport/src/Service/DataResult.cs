/*
 * Carries one parse outcome: the data rows, without any header row, plus the column names and
 * whether parsing succeeded. All three are set once in the constructor and exposed read-only.
 */
using System.Collections.Generic;
using Ralsalor.DataImport.ViewModels.Steps;
using DataRow = Ralsalor.Business.Model.DataReaders.DataRow;

namespace Ralsalor.DataImport.Service
{
	public class DataResult
	{
		private readonly IList<DataRow> _data;
		private readonly IList<string> _columnNames;
		private readonly bool _isValid;

		public DataResult(IList<DataRow> data, IList<string> columnNames, bool isValid)
		{
			_data = data;
			_columnNames = columnNames;
			_isValid = isValid;
		}

		public IList<DataRow> Data => _data;

		public IList<string> ColumnNames => _columnNames;

		public bool IsValid => _isValid;
	}
}
