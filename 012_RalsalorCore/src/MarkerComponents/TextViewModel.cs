/*
 * Turns text and its superscript/subscript metadata into an observable list of run view models
 * chained in both directions. It also maps those runs back to metadata and to caret or selection
 * positions. The protected overrides give TextModelBase its plain runs, its metadata runs and the
 * final collection. The read-side members query InlineContent only.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Norbeza.Core.Components.Enums;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Norbeza.Core.Components.Models.Ralsalor.Concrete;
using Ralsalor.Core.ViewModels.MarkerComponents;

namespace Ralsalor.Core.MarkerComponents
{
    public class TextViewModel : TextModelBase<ObservableCollection<ITextBoxRunViewModel>, ITextBoxRunViewModel>, ITextViewModel
    {
        public TextViewModel(string text) : base(text) {}

        public TextViewModel(string text, IList<ITextMetadata> textMetadata) : base(text, textMetadata) {}

        protected override ITextBoxRunViewModel CreateBaseLineItem(string text)
        {
            // A null text becomes an empty run instead of a run with a null TextValue.
            return new TextRunViewModel(text ?? string.Empty);
        }

        protected override ITextBoxRunViewModel CreateMetadataItem(ITextMetadata metadata, string itemText)
        {
            // Any alignment other than Superscript produces a subscript run, and that includes
            // Baseline.
            return metadata.Alignment == BaselineAlignment.Superscript
                ? (ITextBoxRunViewModel)new SuperscriptTextBoxRunViewModel(itemText)
                : new SubscriptTextBoxRunViewModel(itemText);
        }

        protected override ObservableCollection<ITextBoxRunViewModel> CreateInlineContent(List<ITextBoxRunViewModel> items)
        {
            // Walks the runs once and links each run to its predecessor in both directions. The
            // first run's PreviousInline and the last run's NextInline are not assigned here.
            ITextBoxRunViewModel linkedListIterator = null;

            foreach (var runModel in items)
            {
                if (linkedListIterator != null)
                {
                    runModel.PreviousInline = linkedListIterator;
                    linkedListIterator.NextInline = runModel;
                }

                linkedListIterator = runModel;
            }


            return new ObservableCollection<ITextBoxRunViewModel>(items);
        }

        public override IList<ITextBoxRunModel> GetInlineContent()
        {
            return InlineContent.Cast<ITextBoxRunModel>().ToList();
        }

        /// <summary>
        /// This is rebuilt from the runs on every read. Each non-baseline run becomes one entry
        /// holding its alignment, text length and offset. Baseline runs produce no entry.
        /// </summary>
        public override IList<ITextMetadata> Metadata => InlineContent
            .Where(x => x.BaselineAlignment != BaselineAlignment.Baseline)
            .Select(x => new TextMetadata()
            {
                Alignment = x.BaselineAlignment,
                Length = x.TextValueLength,
                Offset = x.TextOffset
            }).ToList<ITextMetadata>();

        public ITextBoxRunViewModel GetInlineContentFor(int caretIndex)
        {
            // With a zero-length selection, a caret on a run boundary matches two runs. The one
            // earlier in list order is returned, or null if nothing matches.
            return GetInlineContentFor(caretIndex, 0).FirstOrDefault();
        }

        public IList<ITextBoxRunViewModel> GetInlineContentFor(int selectionStart, int selectionLength)
        {
            // Both ends are inclusive, so runs that only touch the range also match. For example,
            // take runs at offset 0 (length 3) and offset 3 (length 2). Caret 3 with length 0
            // matches both, because 3>=0 and 3<=3, and 3>=3 and 3<=5.
            return InlineContent.Where(textBoxRunViewModel => selectionStart + selectionLength >= textBoxRunViewModel.CaretOffset
                                                              &&
                                                              selectionStart <= textBoxRunViewModel.CaretOffset +
                                                              textBoxRunViewModel.TextValueLength).ToList();
        }

        public bool ContentEquals(ITextViewModel textModel)
        {
            // Runs are compared by position on text and alignment only. A null model or null
            // content makes the count comparison fail, so the result is false.
            var targetCount = InlineContent.Count;

            if (targetCount != textModel?.InlineContent?.Count)
                return false;

            for (int i = 0; i < InlineContent.Count; i++)
            {
                var leftRun = InlineContent[i];
                var rightRun = textModel.InlineContent[i];

                if (leftRun.TextValue != rightRun.TextValue
                    || leftRun.BaselineAlignment != rightRun.BaselineAlignment)
                    return false;
            }

            return true;
        }
    }
}
