/*
 * Wraps an ExcelDataReader reader, forwarding AsDataSet to it and disposing the reader when it is
 * not null.
 */
using System.Data;
using ExcelDataReader;

namespace Ralsalor.Business.Service.DataReaders
{
    public class ExcelDataReaderWrapper : IExcelDataReaderWrapper
    {
        private readonly IExcelDataReader _ExcelDataReader;

        public ExcelDataReaderWrapper(IExcelDataReader reader)
        {
            _ExcelDataReader = reader;
        }

        public DataSet AsDataSet() => _ExcelDataReader.AsDataSet();

        public void Dispose() => _ExcelDataReader?.Dispose();
    }
}
