/*
 * Creates a wrapped ExcelDataReader reader for a stream, and the library picks the workbook
 * format.
 */
using System.IO;
using ExcelDataReader;

namespace Ralsalor.Business.Service.DataReaders
{
    public class ExcelReaderFactoryWrapper : IExcelReaderFactoryWrapper
    {
        public IExcelDataReaderWrapper CreateReader(Stream fileStream)
        {
            return new ExcelDataReaderWrapper(ExcelReaderFactory.CreateReader(fileStream));
        }
    }
}
