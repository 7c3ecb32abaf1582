/*
 * Immutable struct pairing a frame side with a line type and an optional thickness.
 */
using Norbeza.Core.Components.Enums;
using Ralsalor.Core.Enums;

namespace Ralsalor.Core.Events.Args
{
    public struct FrameLineEventArgs
    {
        public FrameLineType Type { get; }

        public FrameSide Side { get; }

        public decimal? Thickness { get; }

        public FrameLineEventArgs(FrameSide side, FrameLineType type, decimal? thickness)
        {
            Side = side;
            Type = type;
            Thickness = thickness;
        }

        /// <summary>
        /// The two-argument form leaves Thickness null, which is also its value in
        /// default(FrameLineEventArgs).
        /// </summary>
        public FrameLineEventArgs(FrameSide side, FrameLineType type)
            : this(side, type, null)
        {
        }
    }
}
