/*
 * Counts the columns for the open-data-source step as first-row width divided by the merge count,
 * without subtracting additional columns.
 */
using System.Linq;
using Ralsalor.DataImport.ViewModels.Steps;

namespace Ralsalor.DataImport.Service.UserDataImport
{
    public class DataImportContextServiceForOpenDataSource : IDataImportContextService
    {
        public bool IsSupported(IDataImportStepViewModel step)
        {
            return step is IOpenDataSourceViewModel;
        }

        /// <summary>
        /// No rows gives 0; for example, 6 cells with merge 2 gives 3.
        /// </summary>
        public int CalculateColumnsCount(IDataImportStepViewModel step)
        {
            var rowDataCount = (step.Rows.FirstOrDefault()?.RowData.Count ?? 0);
            var mergeRowNumber = step.DataImportContext.Connection.MergeRowsNumber ?? 1;

            return rowDataCount / mergeRowNumber;
        }
    }
}
