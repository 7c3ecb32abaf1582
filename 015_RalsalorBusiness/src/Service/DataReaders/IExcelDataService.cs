/*
 * Reads a spreadsheet stream. It can list the stream's sheet names or return one named sheet as a
 * data result.
 */
using Ralsalor.Business.Model.DataReaders;
using System.Collections.Generic;
using System.IO;

namespace Ralsalor.Business.Service.DataReaders
{
    public interface IExcelDataService
    {
        IList<string> GetSheetNamesFor(Stream fileStream);

        IDataResult GetSingleSheetDataFor(Stream fileStream, string sheetName);
    }
}
