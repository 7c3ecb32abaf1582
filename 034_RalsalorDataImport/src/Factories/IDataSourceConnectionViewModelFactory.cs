/*
 * Factory contract for CSV, Winsign and Excel connection view models. Only Winsign creation takes
 * a device id; the other two are properties.
 */
using Ralsalor.DataImport.ViewModels.Context;

namespace Ralsalor.DataImport.Factories
{
    public interface IDataSourceConnectionViewModelFactory
    {
        ICsvConnectionViewModel CreateCsvConnectionViewModel { get; }

        IWinsignConnectionViewModel CreateWinsignConnectionViewModel(int deviceId);

        IExcelConnectionViewModel CreateExcelConnectionViewModel { get; }
    }
}
