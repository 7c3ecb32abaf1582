using System.Drawing.Drawing2D;
using Ralsalor.Common.Graphics;

namespace Ralsalor.Rendering.Drawing
{
    /// <summary>
    /// Holds a saved GDI+ graphics state so callers can restore it later.
    /// </summary>
    public class DrawingGraphicsWrapperState : IGraphicsWrapperState<GraphicsState>
    {
        private readonly GraphicsState _state;

        public DrawingGraphicsWrapperState(GraphicsState state) => _state = state;

        public GraphicsState GetState() => _state;
    }
}
