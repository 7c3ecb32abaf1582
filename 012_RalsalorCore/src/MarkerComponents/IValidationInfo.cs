/*
 * One validation result: a message, an icon path and color, a status and an error type.
 */
namespace Ralsalor.Core.MarkerComponents
{
    public interface IValidationInfo
    {
        string Message { get; }
        string IconPath { get; }
        string IconColor { get; }
        ValidationInfoStatus Status { get; }
        ValidationErrorType ErrorType { get; }
    }
}
