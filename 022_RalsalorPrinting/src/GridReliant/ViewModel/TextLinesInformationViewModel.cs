/*
 * Builds a display model of a block of text lines. The constructor copies width, height and
 * interline spacing, then wraps each enumerated line in a TextLineInformationViewModel, which in
 * turn wraps that line's texts.
 */
using System.Collections.Generic;
using System.Linq;
using Prism.Mvvm;
using Ralsalor.Common.Models;
using Ralsalor.Core.ViewModels;

namespace Ralsalor.Printing.GridReliant.ViewModel
{
    public class TextLinesInformationViewModel : BindableBase, ITextLinesInformationViewModel
    {
        private IList<ITextLineInformationViewModel> _lines;

        public double Width { get; }
        public double Height { get; }
        public double Interline { get; }

        public IList<ITextLineInformationViewModel> Lines
        {
            get => _lines;
            // SetProperty raises PropertyChanged only when a different list is assigned, and the
            // constructor's first assignment also goes through it.
            set => SetProperty(ref _lines, value);
        }

        public TextLinesInformationViewModel(ITextLinesInformation textLineInformations)
        {
            Width = textLineInformations.Width;
            Height = textLineInformations.Height;
            Interline = textLineInformations.Interline;
            Lines = new List<ITextLineInformationViewModel>(textLineInformations.Select(e =>
                new TextLineInformationViewModel(e)));
        }
    }
}
