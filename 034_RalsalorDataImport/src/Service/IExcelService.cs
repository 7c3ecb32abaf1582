/*
 * Contract for listing the sheet names of a given Excel file.
 */
using System.Collections.Generic;

namespace Ralsalor.DataImport.Service
{
    public interface IExcelService
    {
        IList<string> GetSheetNamesFor(string fileName);
    }
}
