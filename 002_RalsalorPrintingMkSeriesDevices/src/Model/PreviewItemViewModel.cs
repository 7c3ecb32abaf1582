using Ralsalor.Core.Controller;
using Ralsalor.Core.ViewModels;
using Ralsalor.Core.Views;
using Ralsalor.Printing.Models;

namespace Ralsalor.Printing.MkSeriesDevices.Model
{
    /// <summary>
    /// One marker of a print preview: the controller's view and view model, with the angle and
    /// height fixed at construction.
    /// </summary>
    public class PreviewItemViewModel : IPreviewItemViewModel
    {
        private readonly IMarkerController _markerController;

        public PreviewItemViewModel(IMarkerController markerController, int rotateAngle, int height)
        {
            _markerController = markerController;
            RotateAngle = rotateAngle;
            Height = height;
        }

        public IMarkerView View => _markerController.View;

        public IMarkerViewModel ViewModel => _markerController.ViewModel;

        public int RotateAngle { get; }

        public int Height { get; }
    }
}
