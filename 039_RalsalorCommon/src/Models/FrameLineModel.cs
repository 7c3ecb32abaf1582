/*
 * Pairs a frame line with an optional decimal thickness; the single-argument constructor leaves
 * the thickness null, and both values stay settable afterwards.
 */
using Norbeza.Core.Components;
using Norbeza.Core.Components.Enums;

namespace Ralsalor.Common.Models
{
    /// <summary>
    /// Describes the line on the side of component
    /// </summary>
    public class FrameLineModel : IFrameLineModel
    {

        public FrameLineModel(FrameLine line) : this(line, null)
        {
        }

        public FrameLineModel(FrameLine line, decimal? thickness)
        {
            Line = line;
            Thickness = thickness;
        }

        public FrameLine Line { get; set; }
        public decimal? Thickness { get; set; }
    }
}
