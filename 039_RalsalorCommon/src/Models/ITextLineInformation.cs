/*
 * One text line as a list of text pieces, with its own position and size.
 */
using System.Collections.Generic;

namespace Ralsalor.Common.Models
{
    public interface ITextLineInformation : IList<ITextInformation>
    {
        double X { get; }

        double Y { get; }

        double Width { get; }

        double Height { get; }
    }
}
