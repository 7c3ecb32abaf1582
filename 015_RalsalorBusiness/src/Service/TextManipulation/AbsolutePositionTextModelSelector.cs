/*
 * Selects the items whose inclusive absolute range from AbsoluteStartPosition to
 * AbsoluteEndPosition overlaps a given span, for inline view models and for previous inline data
 * alike.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ralsalor.Core.Models;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core;
using Ralsalor.Core.ViewModels.MarkerComponents;

namespace Ralsalor.Business.Service.TextManipulation
{
    public class AbsolutePositionTextModelSelector : IAbsolutePositionTextModelSelector
    {

        public IList<InlineDataModel> GetPreviousData(ICollection<InlineDataModel> previousData, int offset, int length)
        {
            return GetComponentsFor(previousData, offset, length);
        }

        public IList<ITextBoxRunViewModel> GetInlineContentFor(ICollection<ITextBoxRunViewModel> inlines, int offset, int length)
        {
            return GetComponentsFor(inlines, offset, length);
        }

        public ITextBoxRunViewModel GetInlineContentFor(ICollection<ITextBoxRunViewModel> inlines, int offset)
        {
            // Single throws unless exactly one run covers the offset.
            return GetComponentsFor(inlines, offset, 1).Single();
        }

        public IList<T> GetComponentsFor<T>(ICollection<T> inlines, int offset, int length) where T : IAbsolutePositionModel
        {
            // The span runs from offset to offset + length - 1. For example, an item covering 5..9
            // matches offset 7 with length 3, but with length 0 only items that start before the
            // offset match.
            return inlines.Where(tm => offset + length - 1 >= tm.AbsoluteStartPosition && offset <= tm.AbsoluteEndPosition).ToList();
        }
    }
}
