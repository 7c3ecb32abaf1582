using System.ComponentModel;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;

namespace Ralsalor.Core.ViewModels.MarkerComponents
{
    /// <summary>
    /// One run of a text: its text and baseline alignment, its neighbours and its caret, text and
    /// absolute positions in the whole content.
    /// </summary>
    public interface ITextBoxRunViewModel : ITextBoxRunModel, IAbsolutePositionModel
    {
        /// <summary>
        /// Raised when the text value changes.
        /// </summary>
        event PropertyChangedEventHandler TextPropertyChanged;

        /// <summary>
        /// Detaches every handler added through TextPropertyChanged.
        /// </summary>
        void ClearTextPropertyChanged();

        int TextValueLength { get; }

        int CaretOffset { get; }

        int TextOffset { get; }

        ITextBoxRunViewModel PreviousInline { get; set; }

        ITextBoxRunViewModel NextInline { get; set; }

        /// <summary>
        /// The text as it was before the first edit.
        /// </summary>
        string PrevValue { get; set; }
    }
}
