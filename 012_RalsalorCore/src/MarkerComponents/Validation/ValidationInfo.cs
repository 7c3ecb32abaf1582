/*
 * Describes one validation finding: a localized message, a severity, an error type, and the icon
 * path and colour derived from them. Three static preset properties produce the known findings.
 * Each read of a preset builds a new instance.
 */
using Prism.Mvvm;
using Ralsalor.Core.Properties;

namespace Ralsalor.Core.MarkerComponents.Validation
{
    public class ValidationInfo : BindableBase, IValidationInfo
    {
        public static ValidationInfo FrameOverflow => 
            new ValidationInfo(
                Resources.FrameOverflow,
                ValidationInfoStatus.Warning,
                MarkerComponents.ValidationErrorType.FrameOverflow);
        
        public static ValidationInfo TextTooLong => 
            new ValidationInfo(Resources.TextWidthOverflow,
                ValidationInfoStatus.Error,
                MarkerComponents.ValidationErrorType.TextTooLong);

        public static ValidationInfo FontTooBig => 
            new ValidationInfo(
                Resources.TextHeightOverflow, 
                ValidationInfoStatus.Error,
                MarkerComponents.ValidationErrorType.FontTooBig);

        /// <summary>
        /// Protected, so outside subclasses the presets are the only way to obtain an instance.
        /// </summary>
        protected ValidationInfo(string message, ValidationInfoStatus status, MarkerComponents.ValidationErrorType errorType)
        {
            Message = message;
            Status = status;
            ErrorType = errorType;

            // The icon is taken from the error type. The colour is one ARGB string for Error and
            // another for any other status, such as the Warning used by FrameOverflow.
            IconPath = errorType.Icon;
            IconColor = Status == ValidationInfoStatus.Error ? "#FFBB0000" : "#FFDA5A00";
        }
        
        public string Message { get; }
        public string IconPath { get; }
        public string IconColor { get; }
        public ValidationInfoStatus Status { get; }
        public MarkerComponents.ValidationErrorType ErrorType { get; }
    }
}
