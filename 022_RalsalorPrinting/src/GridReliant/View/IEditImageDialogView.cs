using Ralsalor.Core.Interaction;
using Ralsalor.Printing.MkSeriesDevices.ViewModel;

namespace Ralsalor.Printing.MkSeriesDevices.View
{
    /// <summary>
    /// Modal view for editing an image, bound to its view model.
    /// </summary>
    public interface IEditImageDialogView : IModalDialogView
    {
        IEditImageDialogViewModel ViewModel { get; set; }
    }
}
