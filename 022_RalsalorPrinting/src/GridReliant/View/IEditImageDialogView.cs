using Ralsalor.Core.Interaction;

namespace Ralsalor.Printing.GridReliant.View
{
    /// <summary>
    /// Modal view for editing an image, holding its view model as an IModalDialogViewModel.
    /// </summary>
    public interface IEditImageDialogView : IModalDialogView
    {
    }
}
