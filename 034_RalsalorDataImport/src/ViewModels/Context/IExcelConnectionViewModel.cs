/*
 * Excel connection: a tabular connection plus a file name and a sheet name.
 */
namespace Ralsalor.DataImport.ViewModels.Context
{
    public interface IExcelConnectionViewModel
        : IDataTableConnectionViewModel
    {
        string FileName { get; set; }

        string SheetName { get; set; }
    }
}
