/*
 * Declares a factory that builds lines information for a whole text model from a graphics wrapper
 * and font style.
 */
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Ralsalor.Common.Graphics;
using Ralsalor.Common.Models;

namespace Ralsalor.Common.Services
{
    public interface ITextLinesInformationFactory
    {
        ITextLinesInformation CreateFor(IGraphicsWrapper graphics, IFontStyle fontStyle, ITextModelBase textModel);
    }
}
