/*
 * Turns colour strings into brushes for component pre-refresh services. Null or empty strings give
 * black, and known keys come from a static cache shared by all subclasses. Any other string is
 * parsed with ColorTranslator.FromHtml, and its brush is cached so later calls reuse it.
 */
using Ralsalor.Common.Graphics;
using System.Collections.Generic;
using System.Drawing;

namespace Ralsalor.Printing.GridReliant.Navigator.ComponentPreRefreshServices
{
    public abstract class ComponentPreRefreshService
    {
        private static readonly IGraphicsBrush WhiteBrush = new GraphicsBrush(255, 255, 255, 255);

        /// <summary>
        /// Lookups use exact, case-sensitive keys, so "red" misses this entry and is parsed as an
        /// HTML colour instead.
        /// </summary>
        protected static IDictionary<string, IGraphicsBrush> BrushesCache = new Dictionary<string, IGraphicsBrush>
        {
            { "Transparent", GraphicsBrush.Transparent },
            { "Red",         GraphicsBrush.Red },
            { "Black",       GraphicsBrush.Black },
            { "Black ink",   GraphicsBrush.Black },
            { "White",       WhiteBrush }
        };

        protected IGraphicsBrush CreateComponentBrush(string colorString)
        {
            if (string.IsNullOrEmpty(colorString)) return GraphicsBrush.Black;

            IGraphicsBrush result;
            if (BrushesCache.TryGetValue(colorString, out result))
                return result;

            var color = ColorTranslator.FromHtml(colorString);
            result = new GraphicsBrush(color.A, color.R, color.G, color.B);
            BrushesCache.Add(colorString, result);
            return result;
        }

    }
}
