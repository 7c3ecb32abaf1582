/*
 * All lines of a text as a list, with overall size, an interline value and a ratio calculation.
 */
using System.Collections.Generic;

namespace Ralsalor.Common.Models
{
    public interface ITextLinesInformation : IList<ITextLineInformation>
    {
        double Width { get; }

        double Height { get; }

        double Interline { get; }

        double CalculateActualToReservedRatio();
    }
}
