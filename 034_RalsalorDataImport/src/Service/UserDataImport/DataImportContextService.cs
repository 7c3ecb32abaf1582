/*
 * Counts the columns for editing steps: first-row width minus the additional columns, divided by
 * the merge count (default 1). For example, 8 cells, 2 additional and merge 3 give (8-2)/3 = 2.
 */
using System.Linq;
using Ralsalor.DataImport.ViewModels.Steps;

namespace Ralsalor.DataImport.Service.UserDataImport
{
	public class DataImportContextService : IDataImportContextService
	{
		public bool IsSupported(IDataImportStepViewModel step)
		{
			return step is IDataEditingViewModel || step is IMarkerEditingViewModel;
		}

		/// <summary>
		/// First() throws when the step has no rows.
		/// </summary>
		public int CalculateColumnsCount(IDataImportStepViewModel step)
		{
			var dataImportContextAdditionalColumnsCount = step.DataImportContext.AdditionalColumns.Count;
			var rowDataCount = (step.Rows.First().RowData.Count - dataImportContextAdditionalColumnsCount);
			var mergeRowNumber = step.DataImportContext.Connection.MergeRowsNumber ?? 1;

			return rowDataCount / mergeRowNumber;
		}
	}
}
