/*
 * Classifies how a single text change touches one inline. For removals, checked against previous
 * inline data at an offset, it tells whether only the right part, only the left part or the whole
 * inline went. For additions, checked against a current run, it tells whether text came from the
 * left, from the right or covered the whole inline. Two calculators give the removed or added
 * length relative to one positioned model.
 */
using Ralsalor.Core.Events.Args;
using Ralsalor.Core.Models;
using Ralsalor.Core.ViewModels.MarkerComponents;

namespace Ralsalor.Business.Service.TextManipulation
{
    public interface ITextChangedArgumentsCalculator
    {
        bool IsRightPartOnlyRemoved(TextChangeParams change,
            InlineDataModel dataModel, int offset);

        bool IsLeftPartOnlyRemoved(TextChangeParams change,
            InlineDataModel dataModel, int offset);
        bool IsFullInlineRemoved(TextChangeParams change, InlineDataModel dataModel, int offset);

        int CalculateRelativeRemovedLengthFor(TextChangeParams change,
            IAbsolutePositionModel dataModel, int offset);

        bool IsFromLeftInlineAdded(TextChangeParams change, ITextBoxRunViewModel inline);
        bool IsFromRightInlineAdded(TextChangeParams change, ITextBoxRunViewModel inline);
        bool IsFullInlineAdded(TextChangeParams change, ITextBoxRunViewModel inline);

        int CalculateRelativeAddedLengthFor(TextChangeParams change,
            IAbsolutePositionModel inline);
    }
}
