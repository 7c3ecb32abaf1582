using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Ralsalor.Core.Controller;
using Ralsalor.Core.Printing;
using Ralsalor.Printing.Models;

namespace Ralsalor.Printing.MkSeriesDevices.Model
{
    /// <summary>
    /// Print preview of the markers that share one label side by side (ladder sectors, columns),
    /// turned by 90 degrees like the media; the back side is shown only for double-sided markers.
    /// </summary>
    public class MkHorizontalMarkerPreviewViewModel : MarkerPreviewViewModel, IMkHorizontalMarkerPreviewViewModel
    {
        private const int PreviewAngle = 90;

        public MkHorizontalMarkerPreviewViewModel(IList<IMarkerController> controllers, string dataTemplateName, bool showBackSide, bool rotateBackSide, bool doubleSided)
            : base(controllers.FirstOrDefault(), dataTemplateName)
        {
            DoubleSided = doubleSided ? Visibility.Visible : Visibility.Collapsed;
            Margin = new Thickness(0);
            foreach (var controller in controllers)
            {
                controller.ViewModel.RotatedBackSide = doubleSided && showBackSide && rotateBackSide;
            }

            Items = controllers.Select(x => (IPreviewItemViewModel)new PreviewItemViewModel(x, PreviewAngle, x.ViewModel.Height)).ToList();
        }

        public IList<IPreviewItemViewModel> Items { get; }

        public Visibility DoubleSided { get; }

        public Thickness Margin { get; protected set; }

        /// <summary>
        /// The markers stand next to each other, so the preview is as wide as their heights
        /// together.
        /// </summary>
        public override int ViewModelWidth => Items.Sum(x => x.Height);
    }

    /// <summary>
    /// Print preview of the columns of a platform label (PLTF with several columns).
    /// </summary>
    public class MkPltfColumnMarkerPreviewViewModel : MkHorizontalMarkerPreviewViewModel
    {
        public MkPltfColumnMarkerPreviewViewModel(IList<IMarkerController> controllers, string dataTemplateName, bool showBackSide, bool rotateBackSide, bool doubleSided)
            : base(controllers, dataTemplateName, showBackSide, rotateBackSide, doubleSided)
        {
        }
    }

    /// <summary>
    /// Print preview of PPL labels: one side only, each marker unturned.
    /// </summary>
    public class MkPplMarkerPreviewViewModel : MarkerPreviewViewModel, IMultiMarkerPreviewViewModel
    {
        public MkPplMarkerPreviewViewModel(IList<IMarkerController> controllers, string dataTemplateName)
            : base(controllers.FirstOrDefault(), dataTemplateName)
        {
            Items = controllers.Select(x => (IPreviewItemViewModel)new PreviewItemViewModel(x, 0, x.ViewModel.Height)).ToList();
        }

        public IList<IPreviewItemViewModel> Items { get; }
    }
}
