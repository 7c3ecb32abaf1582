/*
 * Turns a SixLabors path collection into graphics path wrappers; one collection may yield several
 * wrappers.
 */
using System.Collections.Generic;
using Ralsalor.Common.Graphics;
using SixLabors.ImageSharp.Drawing;

namespace Ralsalor.Rendering.PdfSharpCore.Abstract
{
    public interface IPathFactory
    {
        IEnumerable<IGraphicsPathWrapper> Create(IPathCollection pathCollection);
    }
}
