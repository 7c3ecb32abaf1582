/*
 * Declares a factory that builds text information for one text part from a graphics wrapper, a
 * font style, text and symbol metrics and an optimize flag.
 */
using Ralsalor.Common.Graphics;
using Ralsalor.Common.Models;

namespace Ralsalor.Common.Services
{
    public interface ITextInformationFactory
    {
        ITextInformation CreateFor(
            IGraphicsWrapper graphics,
            ITextPart textPart,
            IFontStyle fontStyle,
            IFontMetrics fontMetrics,
            IFontMetrics symbolMetrics,
            bool optimize);
    }
}
