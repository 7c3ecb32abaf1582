/*
 * One side of a cell frame, made of line type, thickness and padding, with a value copy that
 * CellFeatures uses for each of its four sides.
 */
using Norbeza.Core.Components.Enums;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;

namespace Norbeza.Core.Components.Models.Ralsalor.Concrete
{
    public class CellSideFeatures : ICellSideFeatures
    {
        public FrameLineType Type { get; set; }

        public decimal? Thickness { get; set; }

        public decimal? Padding { get; set; }

        /// <summary>
        /// Defaults to no line, thickness 0.25 and, through the optional parameter, padding 0.
        /// </summary>
        public CellSideFeatures() : this(FrameLineType.None, 0.25m) { }

        public CellSideFeatures(FrameLineType type, decimal? thickness, decimal? padding = 0m)
        {
            Type = type;
            Thickness = thickness;
            Padding = padding;
        }

        /// <summary>
        /// Copies the three values only, so the target stays a separate object.
        /// </summary>
        public void CopySettingsTo(ICellSideFeatures target)
        {
            target.Type = Type;
            target.Thickness = Thickness;
            target.Padding = Padding;
        }
    }
}
