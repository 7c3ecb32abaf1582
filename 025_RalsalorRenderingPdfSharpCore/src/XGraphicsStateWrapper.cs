/*
 * Holds an XGraphicsState so it can be passed around behind the IGraphicsWrapperState interface
 * and handed back unchanged.
 */
using PdfSharpCore.Drawing;
using Ralsalor.Common.Graphics;
using System.Diagnostics.CodeAnalysis;

namespace Ralsalor.Rendering.PdfSharpCore
{
    public class XGraphicsStateWrapper: IGraphicsWrapperState<XGraphicsState>
    {
        private readonly XGraphicsState _state;

        public XGraphicsStateWrapper(XGraphicsState state) => _state = state;

        public XGraphicsState GetState() => _state;
    }
}
