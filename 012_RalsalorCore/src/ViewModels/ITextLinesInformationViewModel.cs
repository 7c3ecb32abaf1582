/*
 * Overall width, height and interline of a text block, plus its list of lines.
 */
using System.Collections.Generic;

namespace Ralsalor.Core.ViewModels
{
    public interface ITextLinesInformationViewModel
    {
        double Width { get; }

        double Height { get; }

        double Interline { get; }

        IList<ITextLineInformationViewModel> Lines { get; }
    }
}
