/*
 * Gives derived text services helpers that turn an ordinary change into creating or removing an
 * inline run.
 */
using Ralsalor.Core.CommandParameters;
using Ralsalor.Core.ViewModels.MarkerComponents;
using Ralsalor.NavigatorPane.Service.TextManipulation;

namespace Ralsalor.Business.Service.TextManipulation
{
    public abstract class AddRemoveTextServiceBase
    {
        protected const int InlineNonPrintableCharactersCount = 2;

        protected static (TextChangeOperations Operation, string PreviousText) EnsureNewInlineCreation(TextChangeOperations operation, ITextBoxRunViewModel inline, string previousText)
        {
            if (inline.PrevValue == previousText)
            {
                return (operation, previousText);
            }

            // Only a previousText that is exactly empty and differs from PrevValue becomes
            // CreateInline. Null or non-empty text keeps the original operation.
            if (!string.Empty.Equals(previousText))
            {
                return (operation, previousText);
            }
            return (TextChangeOperations.CreateInline, null);
        }

        protected static (TextChangeOperations Operation, string PreviousText) EnsureEmptyInlineRemoval(TextChangeOperations operation, string currentText)
        {
            // An empty current text turns the change into RemoveInline with null text. Null or
            // non-empty text keeps the original operation.
            if (!string.Empty.Equals(currentText))
            {
                return (operation, currentText);
            }

            return (TextChangeOperations.RemoveInline, null);
        }
    }
}
