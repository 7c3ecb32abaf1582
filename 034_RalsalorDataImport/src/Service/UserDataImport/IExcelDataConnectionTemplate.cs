/*
 * Saved Excel source settings: file name, sheet name and header-row flag, plus the inherited row
 * range.
 */
namespace Ralsalor.DataImport.Service.UserDataImport
{
    public interface IExcelDataConnectionTemplate : IDataConnectionTemplate
    {
        string FileName { get; set; }

        string SheetName { get; set; }

        bool IsColumnNamesInFirstRow { get; set; }
    }
}
