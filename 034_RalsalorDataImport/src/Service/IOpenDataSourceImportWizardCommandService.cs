/*
 * Exposes Prism delegate commands that open the import wizard from CSV, Winsign, Excel or text
 * sources.
 */
using Prism.Commands;

namespace Ralsalor.DataImport.Service
{
    public interface IOpenDataSourceImportWizardCommandService
    {
        DelegateCommand OpenCsvFileCommand { get; }

        DelegateCommand OpenWinsignFileCommand { get; }

        DelegateCommand OpenExcelFileCommand { get; }

        DelegateCommand OpenTextCommand { get; }
    }
}
