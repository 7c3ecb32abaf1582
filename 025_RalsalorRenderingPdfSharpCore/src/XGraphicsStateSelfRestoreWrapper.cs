/*
 * Saves the graphics state on construction and restores it on Dispose, so a using block undoes
 * every transform made inside it.
 */
using PdfSharpCore.Drawing;
using Ralsalor.Common.Graphics;
using System;

namespace Ralsalor.Rendering.PdfSharpCore
{
    internal sealed class XGraphicsStateSelfRestoreWrapper: IDisposable
    {
        private readonly XGraphics _graphics;
        private readonly XGraphicsState _state;

        public XGraphicsStateSelfRestoreWrapper(XGraphics graphics)
        {
            _graphics = graphics;
            _state = graphics.Save();
        }

        public void Dispose()
        {
            _graphics.Restore(_state);
        }
    }
}
