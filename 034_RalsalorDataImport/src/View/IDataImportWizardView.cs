using Ralsalor.Core.Interaction;

namespace Ralsalor.DataImport.View
{
    /// <summary>
    /// Modal view of the multi-step import wizard.
    /// </summary>
    public interface IDataImportWizardView : IModalDialogView
    {
    }
}
