/*
 * Builds a FontStyle from either text-box settings or variable-sequence settings, so both can be
 * measured the same way.
 */
#region

using Ralsalor.Core.MarkerComponents;
using Ralsalor.Printing.MkSeriesDevices.Services;

#endregion

namespace Ralsalor.Printing.MkSeriesDevices.Factories
{
    public interface IFontStyleFactory
    {
        FontStyle CreateFor(ITextBoxSettings settings);
        FontStyle CreateFor(IVariableSequenceSettings settings);
    }
}
