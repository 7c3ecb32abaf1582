using System.Collections.Generic;
using System.Linq;
using Ralsalor.Core.Controller;
using Ralsalor.Core.Printing;

namespace Ralsalor.Printing.MkSeriesDevices.Model
{
    /// <summary>
    /// Print preview of markers shown one below the other, each at its own preview angle; the back
    /// side is turned when the print settings rotate it.
    /// </summary>
    public class MkMarkerPreviewViewModel : MarkerPreviewViewModel, IMkMarkerPreviewViewModel
    {
        public MkMarkerPreviewViewModel(IList<IMarkerController> controllers, string dataTemplateName, bool showBackSide, bool rotateBackSide)
            : base(controllers.FirstOrDefault(), dataTemplateName)
        {
            ShowBackSide = showBackSide;
            foreach (var controller in controllers)
            {
                controller.ViewModel.RotatedBackSide = showBackSide && rotateBackSide;
            }

            Items = controllers.Select(x => new PreviewItemViewModel(x, x.ViewModel.PreviewRotateAngle, x.ViewModel.Height)).ToList();
        }

        public bool ShowBackSide { get; }

        public IList<PreviewItemViewModel> Items { get; }
    }
}
