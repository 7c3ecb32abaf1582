/*
 * Validates state held by the implementer and returns a DataAnnotations ValidationResult.
 */
using System.ComponentModel.DataAnnotations;

namespace Ralsalor.Core.Validators
{
    public interface IValueValidator
    {
        ValidationResult Validate();
    }
}
