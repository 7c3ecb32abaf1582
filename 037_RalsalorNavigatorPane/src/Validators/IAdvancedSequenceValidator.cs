/*
 * Extends the value validator with a check of which sequence types it applies to.
 */
using Ralsalor.Core.Validators;
using Ralsalor.Core.ViewModels;

namespace Ralsalor.NavigatorPane.Validators
{
    public interface IAdvancedSequenceValidator : IValueValidator
    {
        bool CanBeUsed(SequenceType type);
    }
}
