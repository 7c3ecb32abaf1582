using Ralsalor.Business.Service;
using Ralsalor.Core.Validators;

namespace Ralsalor.Ribbon.Validators
{
    /// <summary>
    /// Value validator for simple sequences that can also check whether a sequence type suits the
    /// document.
    /// </summary>
    public interface ISimpleSequenceValueValidator : IValueValidator
    {
        /// <summary>
        /// Determines whether the sequence type can be used for the current document
        /// </summary>
        /// <param name="type">The sequence type to evaluate</param>
        /// <returns><c>True</c> if the type is appriopriate to use, <c>false</c> otherwise.</returns>
        bool CanBeUsed(SequenceType type);
    }
}
