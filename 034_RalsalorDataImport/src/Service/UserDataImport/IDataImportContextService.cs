/*
 * Checks whether a wizard step is supported and works out how many columns that step's data has.
 */
using Ralsalor.DataImport.ViewModels.Steps;

namespace Ralsalor.DataImport.Service.UserDataImport
{
    public interface IDataImportContextService
    {
        bool IsSupported(IDataImportStepViewModel step);

        int CalculateColumnsCount(IDataImportStepViewModel step);
    }
}
