/*
 * Lists the sheet names of a workbook file, in the order the reader returns its tables.
 */
namespace Ralsalor.DataImport.Service
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using ExcelDataReader;
    using ExcelDataReader.Exceptions;
    using Ralsalor.Core.Wrappers;

    public class ExcelService : IExcelService
    {
        private readonly IFileWrapper fileWrapper;

        public ExcelService(IFileWrapper fileWrapper)
        {
            this.fileWrapper = fileWrapper;
        }

        /// <summary>
        /// Returns null instead of throwing in three cases: the file cannot be opened,
        /// ExcelDataReader rejects its header, or an ArgumentNullException is raised. Callers must
        /// therefore tell null apart from an empty list.
        /// </summary>
        public IList<string> GetSheetNamesFor(string fileName)
        {
            try
            {
                using (var fileStream = this.fileWrapper.OpenStream(fileName, System.IO.FileMode.Open, System.IO.FileAccess.Read))
                using (var reader = ExcelReaderFactory.CreateReader(fileStream))
                {
                    return reader.AsDataSet().Tables.Cast<System.Data.DataTable>().Select(e => e.TableName).ToList();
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
            catch (System.IO.IOException)
            {
                return null;
            }
        }
    }
}
