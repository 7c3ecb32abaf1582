/*
 * Builds a display model of one text line. The constructor copies the line's position and size
 * from the model, then wraps each text entry that the line enumerates in a
 * TextInformationViewModel, keeping their order. Only LineMargin can change afterwards, and it
 * notifies bindings through SetProperty.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Prism.Mvvm;
using Ralsalor.Common.Models;
using Ralsalor.Core.ViewModels;

namespace Ralsalor.Printing.GridReliant.ViewModel
{
    public class TextLineInformationViewModel : BindableBase, ITextLineInformationViewModel
    {
        public double X { get; }
        public double Y { get; }
        public double Width { get; }
        public double Height { get; }
        
        public Thickness LineMargin
        {
            get => _margin;
            set => SetProperty(ref _margin, value);
        }

        /// <summary>
        /// Returns the list built in the constructor, and a List raises no collection-change
        /// events.
        /// </summary>
        public IList<ITextInformationViewModel> Texts => _textBlocks;
        
        private Thickness _margin;
        private readonly IList<ITextInformationViewModel> _textBlocks;

        public TextLineInformationViewModel(ITextLineInformation textLineInformations)
        {
            X = textLineInformations.X;
            Y = textLineInformations.Y;
            Width = textLineInformations.Width;
            Height = textLineInformations.Height;
            _textBlocks = new List<ITextInformationViewModel>(textLineInformations.Select(e =>
                new TextInformationViewModel(e)));
        }
    }
}
