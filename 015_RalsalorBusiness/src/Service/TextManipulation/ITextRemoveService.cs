/*
 * Turns a removed-text change into absolute text changes, working against the previous inline data
 * and the part of it inside the change range, shifted by a global offset.
 * NeedToMergeRemovedInlines tells whether the removal leaves inlines to merge, and CreateForMerged
 * works from an existing list of absolute changes.
 */
using Ralsalor.Core.CommandParameters;
using Ralsalor.Core.Events.Args;
using Ralsalor.Core.Models;
using System.Collections.Generic;

namespace Ralsalor.Business.Service.TextManipulation
{
    public interface ITextRemoveService
    {
        bool NeedToMergeRemovedInlines(TextChangeParams change, IList<InlineDataModel> previousData, int globalOffset);

        IList<AbsoluteTextChange> CreateFor(TextChangeParams textChange,
            IList<InlineDataModel> previousInlines,
            IList<InlineDataModel> previousInlinesInChangeRange, int globalOffset);

        IList<AbsoluteTextChange> CreateForMerged(TextChangeParams textChange,
            IList<InlineDataModel> previousInlines,
            IList<InlineDataModel> previousInlinesInChangeRange,
            IList<AbsoluteTextChange> absoluteChanges,
            int globalOffset);
    }
}
