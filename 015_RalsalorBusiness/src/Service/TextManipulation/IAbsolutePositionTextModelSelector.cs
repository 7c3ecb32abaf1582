/*
 * Selects text pieces by absolute position. It returns the previous inline data or the current run
 * view models that fall within an offset and length, or, through the overload without a length,
 * the single run at an offset.
 */
using Ralsalor.Core.Models;
using Ralsalor.Core.ViewModels.MarkerComponents;
using System.Collections.Generic;

namespace Ralsalor.Business.Service.TextManipulation
{
    public interface IAbsolutePositionTextModelSelector
    {
        IList<InlineDataModel> GetPreviousData(ICollection<InlineDataModel> previousData, 
            int offset, int length);
        IList<ITextBoxRunViewModel> GetInlineContentFor(
            ICollection<ITextBoxRunViewModel> inlines, int offset, int length);
        ITextBoxRunViewModel GetInlineContentFor(
            ICollection<ITextBoxRunViewModel> inlines, int offset);
    }
}
