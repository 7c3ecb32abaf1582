using System.Collections.Generic;
using System.Windows.Documents;
using System.Windows.Markup;
using Ralsalor.Core.Models;
using Ralsalor.Core.ViewModels.MarkerComponents;

namespace Ralsalor.Core.Views
{
    /// <summary>
    /// The rich text box as the paragraph helpers see it: its runs, its data context and the event
    /// that reports structure changes.
    /// </summary>
    public interface ICustomRichTextBox
    {
        event CustomRichTextBox.DocumentStructureChangedHandler DocumentStructureChanged;

        object DataContext { get; }

        bool IsVisible { get; }

        IList<ITextBoxRunViewModel> TextBoxRunViewModels { get; }

        bool NeedMergeRuns();

        Run CreateInlineFor(ITextBoxRunViewModel runViewModel, XmlLanguage language,
                            ICustomRichTextBoxViewModel editableGridComponentViewModel);

        void RecreateRunsWhenWrongTextSizeOrBaselineAlignment(ICustomRichTextBoxViewModel viewModel);

        /// <summary>
        /// Merges neighbouring runs of the same baseline alignment and returns what was merged.
        /// </summary>
        IList<MergedRunData> NormalizeTextBoxRunViewModels();
    }
}
