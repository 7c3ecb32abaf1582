namespace Ralsalor.DataImport.View
{
    /// <summary>
    /// Single-step wizard view for sign-editor files; it is shown wherever a wizard view is
    /// expected.
    /// </summary>
    public interface IWinsignImportWizardView : IDataImportWizardView
    {
    }
}
