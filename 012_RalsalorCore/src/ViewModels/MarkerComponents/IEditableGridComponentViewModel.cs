using Norbeza.Core.Components.Enums;
using Prism.Commands;
using System.Collections.Generic;

namespace Ralsalor.Core.ViewModels.MarkerComponents
{
    /// <summary>
    /// An editable grid cell with rich text, caret and selection state and fixed-text support.
    /// </summary>
    public interface IEditableGridComponentViewModel : IGridComponentViewModel, ICustomRichTextBoxViewModel
    {
        bool CanUseFixedTextCommand { get; }

        /// <summary>
        /// Sync inline data without registering history or validating
        /// </summary>
        void SyncInlineDataNoHistory(IList<ITextBoxRunViewModel> inlineContent, bool refreshMarker);

        /// <summary>
        /// Sync inline data without registering history or validating
        /// </summary>
        void SyncInlineDataNoHistory(IList<ITextBoxRunViewModel> inlineContent);

        /// <summary>
        /// Remove an inline from the inline collection
        /// </summary>
        void RemoveInline(ITextBoxRunViewModel run);

        /// <summary>
        /// Add an inline on the specified position
        /// </summary>
        void AddInlineOnPosition(int offset, BaselineAlignment baselineAlignment, string text);

        void SetCursorToTextEnd();

        DelegateCommand StartEdit { get; }

        DelegateCommand EndEdit { get; }

        DelegateCommand BreakLine { get; }

        DelegateCommand SelectAllText { get; }

        DelegateCommand ShowProperties { get; }

        /// <summary>
        /// A null argument is allowed by the command type; true or false sets IsFixed explicitly.
        /// </summary>
        DelegateCommand<bool?> SetFixedCommand { get; }

        bool NoReportHistory { get; set; }

        int CaretIndex { get; set; }

        Selection Selection { get; set; }

        bool IsFixed { get; set; }

        /// <summary>
        /// Sets the caret even when the value is unchanged, which a plain property setter might
        /// skip.
        /// </summary>
        void ForceCaretIndexSetTo(int caretIndex);
    }
}
