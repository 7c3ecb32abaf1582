/*
 * Converts one SixLabors path into graphics path wrappers; IsSupported reports whether Create
 * accepts that path.
 */
using System.Collections.Generic;
using Ralsalor.Common.Graphics;
using SixLabors.ImageSharp.Drawing;

namespace Ralsalor.Rendering.PdfSharpCore.Abstract
{
    public interface IPolygonPathFactory
    {
        bool IsSupported(IPath path);

        IEnumerable<IGraphicsPathWrapper> Create(IPath path);
    }
}
