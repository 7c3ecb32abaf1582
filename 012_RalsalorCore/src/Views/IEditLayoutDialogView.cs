using Ralsalor.Core.Interaction;

namespace Ralsalor.Core.Views
{
    /// <summary>
    /// Dialog that edits the layout grid of a marker.
    /// </summary>
    public interface IEditLayoutDialogView : IModalDialogView
    {
    }
}
