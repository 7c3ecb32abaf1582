/*
 * Position and size of one text line, its settable margin, and the texts it contains.
 */
using System.Collections.Generic;
using System.Windows;

namespace Ralsalor.Core.ViewModels
{
    public interface ITextLineInformationViewModel
    {
        double X { get; }

        double Y { get; }

        double Width { get; }

        double Height { get; }

        Thickness LineMargin { get; set; }

        IList<ITextInformationViewModel> Texts { get; }
    }
}
