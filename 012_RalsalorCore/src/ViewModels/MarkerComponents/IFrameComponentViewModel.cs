using Ralsalor.Core.MarkerComponents;
using FrameType = Norbeza.Core.Components.Enums.FrameType;

namespace Ralsalor.Core.ViewModels.MarkerComponents
{
    /// <summary>
    /// Frame around the marker text, drawn through a front and a back geometry.
    /// </summary>
    public interface IFrameComponentViewModel : IComponentViewModel
    {
        int Right { get; set; }

        int RightLeftBorderWidth { get; set; }

        int TopBottomBorderHeight { get; set; }

        int MinFontSpaceHeight { get; set; }

        FrameType FrameType { get; set; }

        double BorderThickness { get; }

        IGeometryComponentViewModel FrameGeometryFront { get; }

        IGeometryComponentViewModel FrameGeometryBack { get; }
    }
}
