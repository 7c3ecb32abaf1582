/*
 * Turns an added-text change into absolute text changes, working against the current runs and the
 * runs inside the change range, shifted by a global offset. Besides plain creation, the merged and
 * inserted variants extend an existing list of absolute changes, and the inserted variant also
 * takes the previous inline data.
 */
using Ralsalor.Core.CommandParameters;
using Ralsalor.Core.Events.Args;
using Ralsalor.Core.Models;
using Ralsalor.Core.ViewModels.MarkerComponents;
using System.Collections.Generic;

namespace Ralsalor.Business.Service.TextManipulation
{
    public interface ITextAddService
    {
        /// <summary>
        /// Decides from a merge flag, the current runs and the global offset whether previously
        /// merged inlines must be unmerged.
        /// </summary>
        bool NeedToUnmergeRemovedInlines(bool hasBeenMerged,
            IList<ITextBoxRunViewModel> currentInlines, int globalOffset);

        /// <summary>
        /// Tells whether the added text went into a block whose baseline alignment differs from
        /// that of its neighbours.
        /// </summary>
        bool WasInsertedIntoBlockWithDifferentBaselineAlignment(TextChangeParams change,
            IList<ITextBoxRunViewModel> currentInlines);

        IList<AbsoluteTextChange> CreateFor(
            TextChangeParams textChange,
            IList<ITextBoxRunViewModel> currentInlines,
            IList<ITextBoxRunViewModel> currentInlinesInChangeRange, int globalOffset);

        IList<AbsoluteTextChange> CreateForMerged(TextChangeParams change, IList<ITextBoxRunViewModel> currentInlines,
            IList<ITextBoxRunViewModel> currentInlinesInChangeRange,
            List<AbsoluteTextChange> absoluteChanges, int globalOffset);

        IList<AbsoluteTextChange> CreateForInserted(TextChangeParams change, IList<ITextBoxRunViewModel> currentInlines,
            IList<ITextBoxRunViewModel> currentInlinesInChangeRange, List<AbsoluteTextChange> absoluteChanges,
            int globalOffset, IList<InlineDataModel> previousData);
    }
}
