/*
 * Takes a set of text changes made on a text view model, plus the inline data as it was before
 * those changes, and turns them into a list of text-changed arguments.
 */
using Ralsalor.Core.CommandParameters;
using Ralsalor.Core.Events.Args;
using Ralsalor.Core.Models;
using Ralsalor.Core.MarkerComponents;
using System.Collections.Generic;

namespace Ralsalor.NavigatorPane.Service.TextManipulation
{
    public interface ITextChangedArgumentsBuilder
    {
        IList<TextChangedArg> BuildFor(ITextViewModel model,
            ICollection<TextChangeParams> changes, ICollection<InlineDataModel> previousInlines);
    }
}
