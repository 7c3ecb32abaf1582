using Ralsalor.Core.ViewModels;
using Ralsalor.Core.Views;

namespace Ralsalor.Printing.Models
{
    /// <summary>
    /// One marker as drawn in a print preview: its view, view model, rotation in degrees and height.
    /// </summary>
    public interface IPreviewItemViewModel
    {
        IMarkerView View { get; }

        IMarkerViewModel ViewModel { get; }

        int RotateAngle { get; }

        int Height { get; }
    }
}
