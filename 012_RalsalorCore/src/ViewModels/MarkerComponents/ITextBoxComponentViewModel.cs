using System.Collections.ObjectModel;
using System.Windows;
using Ralsalor.Core.MarkerComponents;
using Orientation = System.Windows.Controls.Orientation;

namespace Ralsalor.Core.ViewModels.MarkerComponents
{
    /// <summary>
    /// A text box of the marker with the font and layout values its views are drawn with.
    /// </summary>
    public interface ITextBoxComponentViewModel : IVariableSequenceComponentViewModel
    {
        Orientation LineOrientation { get; set; }

        new double FontSize { get; set; }

        double EditFontSize { get; set; }

        int EditPageWidth { get; set; }

        string FontColor { get; set; }

        string FontFamily { get; set; }

        decimal FontScaleX { get; set; }

        FontWeight FontWeight { get; set; }

        FontStyle FontStyle { get; set; }

        string Underline { get; set; }

        ObservableCollection<ITextBoxCharViewModel> Chars { get; }

        ITextViewModel ShowText { get; set; }

        ITextLinesInformationViewModel TextLines { get; set; }
    }
}
