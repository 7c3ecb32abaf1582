using Ralsalor.Core.Interaction;

namespace Ralsalor.Ribbon.Views
{
    /// <summary>
    /// The dialog for sharing a cloud file, shown as a modal dialog.
    /// </summary>
    public interface IShareFileModalView : IModalDialogView
    {
    }
}
