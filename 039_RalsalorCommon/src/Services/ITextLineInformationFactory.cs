/*
 * Declares a factory that builds information for one line of text box runs from graphics, font
 * style and two font metrics.
 */
using System.Collections.Generic;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Ralsalor.Common.Graphics;
using Ralsalor.Common.Models;

namespace Ralsalor.Common.Services
{
    public interface ITextLineInformationFactory
    {
        /// <summary>
        /// The line parameter has the element type of the lists that SplitToLines returns.
        /// </summary>
        ITextLineInformation CreateFor(IGraphicsWrapper graphics, IList<ITextBoxRunModel> line, IFontStyle fontStyle, IFontMetrics fontMetrics, IFontMetrics symbolMetrics);
    }
}
