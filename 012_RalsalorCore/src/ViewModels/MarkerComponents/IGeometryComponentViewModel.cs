using System.Windows.Media;
using Ralsalor.Core.MarkerComponents;

namespace Ralsalor.Core.ViewModels.MarkerComponents
{
    /// <summary>
    /// Geometry drawn for one side of a frame: the frame itself, its side, cut and layout lines.
    /// </summary>
    public interface IGeometryComponentViewModel : IComponentViewModel
    {
        StreamGeometry FrameGeometry { get; set; }

        StreamGeometry SideGeometry { get; set; }

        StreamGeometry CutGeometry { get; set; }

        StreamGeometry LayoutGeometry { get; set; }

        string CutStrokeDash { get; set; }
    }
}
