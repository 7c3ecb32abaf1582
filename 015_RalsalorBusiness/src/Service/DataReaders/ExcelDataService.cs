/*
 * Reads workbook streams through a reader factory and loads each workbook into a DataSet, either
 * to list its sheet names or to turn one sheet into a data result. Each call creates and disposes
 * its own reader. Every row becomes an array of string cells. Column headers are not read from the
 * sheet; they are generated as Field1, Field2 and so on from the width of the first row.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using ExcelDataReader.Exceptions;
using Ralsalor.Business.Model.DataReaders;

namespace Ralsalor.Business.Service.DataReaders
{
    public class ExcelDataService : IExcelDataService
    {
        private const string ColumnNamePattern = "Field{0}";

        private readonly IExcelReaderFactoryWrapper _ExcelReaderFactoryWrapper;

        public ExcelDataService(IExcelReaderFactoryWrapper excelReaderFactoryWrapper)
        {
            _ExcelReaderFactoryWrapper = excelReaderFactoryWrapper;
        }

        public IList<string> GetSheetNamesFor(Stream fileStream)
        {
            try
            {
                using (IExcelDataReaderWrapper reader = _ExcelReaderFactoryWrapper.CreateReader(fileStream))
                {
                    return reader.AsDataSet().Tables.Cast<DataTable>().Select(x => x.TableName).ToList();
                }
            }
            catch (HeaderException)
            {
                return null;
            }
            catch (ArgumentNullException)
            {
                return null;
            }
        }

        public IDataResult GetSingleSheetDataFor(Stream fileStream, string sheetName)
        {
            // Unlike GetSheetNamesFor, this method catches no exceptions from reading.
            using (IExcelDataReaderWrapper reader = _ExcelReaderFactoryWrapper.CreateReader(fileStream))
            {
                // An unknown sheet name gives a null table, which becomes DataResult.Failure.
                DataTable sheet = reader.AsDataSet().Tables[sheetName];
                return CreateDataResultFor(sheetName, sheet);
            }
        }

        private static IDataResult CreateDataResultFor(string sheetName, DataTable sheet)
        {
            if (sheet == null)
            {
                return DataResult.Failure;
            }

            IList<IDataRow> dataRows = GetDataRowsFrom(sheet.Rows);
            IList<string> columnHeaders = GetColumnHeadersFrom(dataRows);
            return DataResult.Success(sheetName, dataRows, columnHeaders);
        }

        private static IList<IDataRow> GetDataRowsFrom(DataRowCollection rows)
        {
            List<IDataRow> dataRows = new List<IDataRow>(rows.Count);
            for (int row = 0; row < rows.Count; row++)
            {
                // Each cell is converted with ToString, so a DBNull cell becomes an empty string.
                var rowData = rows[row].ItemArray.Select(x => x.ToString()).ToArray();
                dataRows.Add(new Ralsalor.Business.Model.DataReaders.DataRow(rowData));
            }

            return dataRows;
        }

        private static IList<string> GetColumnHeadersFrom(IList<IDataRow> dataRows)
        {
            if (dataRows.Count == 0)
            {
                return Array.Empty<string>();
            }

            // For example, a first row with three cells gives Field1, Field2 and Field3; a sheet
            // with no rows gives no headers.
            return dataRows[0].RowData.Select((x, i) => string.Format(CultureInfo.CurrentCulture, ColumnNamePattern, i + 1)).ToList();
        }
    }
}
