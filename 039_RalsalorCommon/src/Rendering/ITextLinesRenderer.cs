/*
 * Draws already measured text lines into a graphics wrapper at a computed position for a text box.
 */
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Ralsalor.Common.Graphics;
using Ralsalor.Common.Models;

namespace Ralsalor.Common.Rendering
{
    public interface ITextLinesRenderer
    {
        void Render(IGraphicsWrapper graphics, ITextBoxSettings settings, IComponentPosition position, ITextLinesInformation textLinesInformation);
    }
}
