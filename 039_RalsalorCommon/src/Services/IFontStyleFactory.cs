/*
 * Builds font styles, one from text box settings and resolution, and one derived from an existing
 * style for indexed text.
 */
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Ralsalor.Common.Models;

namespace Ralsalor.Common.Services
{
    public interface IFontStyleFactory
    {
        IFontStyle CreateFor(ITextBoxSettings settings, IResolution resolution);
        IFontStyle CreateForIndexedText(IFontStyle fontStyle);
    }
}
