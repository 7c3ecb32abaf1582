/*
 * Contract for turning text box settings and an output resolution into a FontStyle.
 */
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.Models;
using Ralsalor.Printing.GridReliant.Services;

namespace Ralsalor.Printing.GridReliant.Factories
{
    public interface IFontStyleFactory
    {
        FontStyle CreateFor(ITextBoxSettings settings, IResolution resolution);
    }
}
