using Ralsalor.Core.Interaction;

namespace Ralsalor.DataImport.View
{
    /// <summary>
    /// Modal view of the user template picker.
    /// </summary>
    public interface IUserDataImportTemplatePickerView : IModalDialogView
    {
    }
}
