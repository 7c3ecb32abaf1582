/*
 * Reads one sheet of a workbook into rows of strings and a list of column names for an import
 * connection. Process opens the file named by the Excel connection settings and takes the sheet by
 * name. ProcessRows turns its rows into DataRow items, optionally limited to a row range and
 * joined in groups. GenerateColumns then derives headers from the first produced row and removes
 * that row when it holds names, so it must run after ProcessRows. An IOException is published on
 * the event aggregator and turns into an unsuccessful result; other exceptions propagate.
 */
namespace Ralsalor.DataImport.Service
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using Core.Events;
    using Core.Wrappers;
    using ExcelDataReader;
    using Prism.Events;
    using ViewModels.Context;
    using ViewModels.Steps;
    using DataRow = Ralsalor.Business.Model.DataReaders.DataRow;

    public class ExcelDataSourceConnector : IDataSourceConnector
    {
        private readonly IEventAggregator eventAggregator;
        private readonly IFileWrapper fileWrapper;

        public ExcelDataSourceConnector(IEventAggregator eventAggregator, IFileWrapper fileWrapper)
        {
            this.eventAggregator = eventAggregator;
            this.fileWrapper = fileWrapper;
        }

        /// <summary>
        /// Used to pick this connector: only Excel connection settings qualify.
        /// </summary>
        public bool IsSupported(IConnectionViewModel connectionViewModel) =>
            connectionViewModel is IExcelConnectionViewModel;

        public DataResult Process(IConnectionViewModel connection)
        {
            // Non-Excel connections yield null rather than an empty result.
            if (!(connection is IExcelConnectionViewModel contextStep))
            {
                return null;
            }

            bool success = true;
            var listOfDataRows = new List<DataRow>();
            IList<string> columns = new List<string>();
            try
            {
                using (var fileStream = this.fileWrapper.OpenStream(contextStep.FileName, FileMode.Open, FileAccess.Read))
                using (var reader = ExcelReaderFactory.CreateReader(fileStream))
                {
                    // A sheet name that is not in the workbook gives a null table here, and the
                    // method returns an empty, unsuccessful result.
                    var table = reader.AsDataSet().Tables[contextStep.SheetName];
                    if (table == null)
                    {
                        return new DataResult(listOfDataRows, columns, false);
                    }

                    var dataRowCollection = table.Rows;
                    ProcessRows(contextStep, dataRowCollection, listOfDataRows);
                    columns = GenerateColumns(contextStep, listOfDataRows, dataRowCollection.Count);
                }
            }
            catch (IOException e)
            {
                // Rows gathered before the failure stay in the returned result, which carries
                // success set to false.
                this.eventAggregator.GetEvent<ReportExceptionEvent>().Publish(e);
                success = false;
            }

            return new DataResult(listOfDataRows, columns, success);
        }

        private static void ProcessRows(IExcelConnectionViewModel contextStep, System.Data.DataRowCollection dataRowCollection, ICollection<DataRow> listOfDataRows)
        {
            // Number of sheet rows joined into one DataRow: MergeRowsNumber when merging is on (1
            // if unset), otherwise 1. When the first row holds column names, the first output row
            // is that single sheet row, so the header is never merged with data. Example: header
            // on, merge 2 and five sheet rows give [r1], [r2+r3], [r4+r5].
            int? mergeRowsNumber = contextStep.MergeRows ? contextStep.MergeRowsNumber ?? 1 : 1;
            int? readInNRows = contextStep.IsColumnNamesInFirstRow ? 1 : mergeRowsNumber;
            // FromRow is 1-based and is shifted to a 0-based index, while ToRow is used as an
            // exclusive bound on 0-based indices, so it is the last 1-based row included. Example:
            // FromRow 2 and ToRow 4 read sheet rows 2 to 4. Both fall back to the whole sheet when
            // not set.
            int currentDataRow = contextStep.CustomRange ? (contextStep.FromRow - 1) ?? 0 : 0;
            int toIndex = contextStep.CustomRange ? contextStep.ToRow ?? dataRowCollection.Count : dataRowCollection.Count;
            string[] finalRowData = new string[0];
            for (int i = currentDataRow; i < Math.Min(toIndex, dataRowCollection.Count); i++)
            {
                string[] currentExcelDataRow = dataRowCollection[i].ItemArray.Select(e => e.ToString()).ToArray();
                // Cells are converted to strings and appended, so a merged DataRow holds the cells
                // of its sheet rows side by side.
                finalRowData = finalRowData.Concat(currentExcelDataRow).ToArray();
                readInNRows = readInNRows - 1;
                // A leftover group shorter than the merge count is still emitted once the last row
                // in range is reached.
                if (readInNRows == 0 || i + 1 == Math.Min(toIndex, dataRowCollection.Count))
                {
                    listOfDataRows.Add(new DataRow(finalRowData));
                    readInNRows = mergeRowsNumber;
                    finalRowData = new string[0];
                }
            }
        }

        private static IList<string> GenerateColumns(IExcelConnectionViewModel contextStep, IList<DataRow> listOfDataRows, int totalRows)
        {
            List<string> columns = new List<string>();
            // With names in the first row, the first DataRow supplies the headers and is then
            // removed from the data. Otherwise the headers are numbered "Column 1", "Column 2" and
            // so on, one per cell of the first data row.
            if (contextStep.IsColumnNamesInFirstRow && listOfDataRows.Count > 0)
            {
                columns = listOfDataRows[0].Data.ToList();
                if (contextStep.MergeRows)
                {
                    if (contextStep.MergeRowsNumber.HasValue)
                    {
                        List<string> newRow = new List<string>();
                        // When merging, the header list is repeated once per merged row with the
                        // index appended. This matches how ProcessRows lays out merged cells:
                        // names A,B with merge 2 give "A 1","B 1","A 2","B 2". A copy is made only
                        // for indices below the sheet's total row count.
                        for (int j = 1; j <= contextStep.MergeRowsNumber.Value; j++)
                        {
                            if (j < totalRows)
                            {
                                newRow.AddRange(columns.Select(e => string.Format("{0} {1}", e, j)));
                            }
                        }

                        columns = newRow;
                    }
                }

                listOfDataRows.RemoveAt(0);
            }
            else if (listOfDataRows.Count > 0)
            {
                columns = listOfDataRows[0].Data.Select((e, i) => string.Format(CultureInfo.CurrentCulture, "Column {0}", i + 1)).ToList();
            }

            return columns;
        }
    }
}
