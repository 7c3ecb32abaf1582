using System.Collections.Generic;
using Ralsalor.Core.Events.Args;

namespace Ralsalor.Core.ViewModels.MarkerComponents
{
    /// <summary>
    /// Rich text editing state shared by editable cells and text data types.
    /// </summary>
    public interface ICustomRichTextBoxViewModel
    {
        /// <summary>
        /// When set, changes are not recorded in the undo history.
        /// </summary>
        bool NoReportHistory { get; set; }

        double FontSize { get; }

        /// <summary>
        /// This has to be reset on each change of inline content.
        /// Because of this IAbsolutePositionModel
        /// is not immutable.
        /// However, it is necessary.
        /// There is no other way to detect offsets of arbitrary inline in the 
        /// parent content model.
        /// </summary>
        int ContentStartOffset { get; } //Offset to the beginning of the content, i.e. to where 'StartEditCommand' was issued at 

        /// <summary>
        /// Replaces the inline content with the given runs, recording history unless
        /// NoReportHistory is set.
        /// </summary>
        void SyncInlineData(IList<ITextBoxRunViewModel> runsToSet);

        void OnTextValueChanged(object sender, DocumentStructureChangedArgs e);

        System.Collections.ObjectModel.ObservableCollection<ITextBoxRunViewModel> ModelInlineContent { get; }
    }
}
