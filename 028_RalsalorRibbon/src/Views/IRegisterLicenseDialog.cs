using Ralsalor.Core.Interaction;

namespace Ralsalor.Ribbon.Views
{
    /// <summary>
    /// The licence registration dialog, shown as a modal dialog.
    /// </summary>
    public interface IRegisterLicenseDialog : IModalDialogView
    {
    }
}
