// Stand-in for the ExcelDataReader.DataSet package, written from its callers (parts 015, 034):
// AsDataSet reads every sheet of the reader into a DataTable named after the sheet.
using System;
using System.Data;

namespace ExcelDataReader
{
    public static class ExcelDataReaderExtensions
    {
        /// <summary>
        /// One table per sheet, columns Column0, Column1, ...; every row of the sheet becomes a data
        /// row (the first row is not taken as a header) and empty cells are DBNull.
        /// </summary>
        public static DataSet AsDataSet(this IExcelDataReader self)
        {
            self.Reset();

            var result = new DataSet();
            do
            {
                var table = new DataTable(self.Name);
                for (var i = 0; i < self.FieldCount; i++)
                {
                    table.Columns.Add("Column" + i, typeof(object));
                }

                while (self.Read())
                {
                    var values = new object[self.FieldCount];
                    for (var i = 0; i < values.Length; i++)
                    {
                        values[i] = self.GetValue(i) ?? DBNull.Value;
                    }

                    table.Rows.Add(values);
                }

                result.Tables.Add(table);
            }
            while (self.NextResult());

            return result;
        }
    }
}
