/*
 * Defines the fixed set of T-series validation results that validators add to their result lists.
 * Each static property builds a new RalsalorValidationInfo from a localized description, a status
 * and one of the shared ValidationErrorType instances held in static fields. The protected
 * constructor limits creation to these properties and to subclasses. Two results are warnings,
 * CyrillicMayNotBeSupported and UnsupportedSpacingForVerticalHorizontal; every other one is an
 * error.
 */
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.MarkerComponents.Validation;
using Ralsalor.Printing.TSeriesDevices.Properties;

namespace Ralsalor.Printing.TSeriesDevices.Validators
{
    /// <summary>
    /// Derives from ValidationInfo only to expose the static factory properties below and adds no
    /// state of its own.
    /// </summary>
    public class RalsalorValidationInfo : ValidationInfo
    {
        protected RalsalorValidationInfo(string message, ValidationInfoStatus status, ValidationErrorType errorType)
            : base(message, status, errorType)
        {
        }

        /// <summary>
        /// Each error type is created once and shared by every result of that kind. A type pairs a
        /// localized name with a number from ErrorTypeNumbers, and several types reuse the same
        /// number.
        /// </summary>
        private static readonly ValidationErrorType unsupportedFontErrorType =
            new ValidationErrorType(Resources.UnsupportedFontErrorTypeName, ErrorTypeNumbers.UnsupportedFontErrorNumber);

        private static readonly ValidationErrorType UnsupportedMarginErrorType =
            new ValidationErrorType(Resources.UnsupportedMarginErrorTypeName, ErrorTypeNumbers.UnsupportedMarginErrorNumber);

        private static readonly ValidationErrorType CyrillicNotSupportedErrorType =
            new ValidationErrorType(Resources.CyrilicNotSupportedErrorType, ErrorTypeNumbers.CyrilicNotSupportedErrorNumber);

        /// <summary>
        /// Shares its number with CyrillicNotSupportedErrorType, so the warning and the error
        /// differ only by name and, in the results, by status.
        /// </summary>
        private static readonly ValidationErrorType CyrilicMayNotBeSupportedWarningType =
            new ValidationErrorType(Resources.CyrilicMayNotBeSupportedWarningType, ErrorTypeNumbers.CyrilicNotSupportedErrorNumber);

        private static readonly ValidationErrorType unsupportedWidth =
            new ValidationErrorType(Resources.UnsupportedWidthErrorTypeName, ErrorTypeNumbers.UnsupportedWidthErrorNumber);

        private static readonly ValidationErrorType tooSmallSymbol =
            new ValidationErrorType(Resources.TooSmallSymbolErrorTypeName, ErrorTypeNumbers.TooSmallSymbolErrorNumber);

        /// <summary>
        /// The two-line and three-line font size types share one number and differ only in their
        /// names.
        /// </summary>
        private static readonly ValidationErrorType tooBigFontTwoLinesMarker =
            new ValidationErrorType(Resources.TooBigFontForTwoLinesMarkerErrorTypeName, ErrorTypeNumbers.TooBigFontForLinesMarkerErrorNumber);
        private static readonly ValidationErrorType tooBigFontThreeLinesMarker =
           new ValidationErrorType(Resources.TooBigFontForThreeLinesMarkerErrorTypeName, ErrorTypeNumbers.TooBigFontForLinesMarkerErrorNumber);

        private static readonly ValidationErrorType tooLongLineForVerticalHorizontal =
          new ValidationErrorType(Resources.TooLongLineForVerticalHorizontalErrorTypeName, ErrorTypeNumbers.TooLongLineForVerticalHorizontalErrorNumber);

        private static readonly ValidationErrorType unsupportedCharacter =
            new ValidationErrorType(Resources.UnsupportedCharErrorTypeName, ErrorTypeNumbers.UnsupportedCharacter);

        /// <summary>
        /// Has the same number as unsupportedCharacter and is also used by UnsupportedT1000Symbol,
        /// so the T800 and T1000 results carry this one error type and differ only in description.
        /// </summary>
        private static readonly ValidationErrorType unsupportedT800Character =
            new ValidationErrorType(Resources.UnsupportedT800SymbolErrorTypeName, ErrorTypeNumbers.UnsupportedCharacter);

        private static readonly ValidationErrorType unsupportedSpacingForVerticalHorizontal =
            new ValidationErrorType(Resources.UnsupportedSpacingForVerticalHorizontalErrorTypeName, ErrorTypeNumbers.UnsupportedSpacingForVerticalHorizontalErrorNumber);

        private static readonly ValidationErrorType czechNotSupportedErrorType =
          new ValidationErrorType(Resources.CzechNotSupportedErrorType, ErrorTypeNumbers.CzechNotSupportedErrorNumber);

        /// <summary>
        /// Each getter returns a new instance on every read, so two reads never yield the same
        /// object.
        /// </summary>
        public static ValidationInfo UnsupportedMargin
        {
            get
            {
                return new RalsalorValidationInfo(
                    Resources.UnsupportedMarginErrorTypeDescription, ValidationInfoStatus.Error, UnsupportedMarginErrorType);
            }
        }

        public static ValidationInfo UnsupportedWidth
        {
            get
            {
                return new RalsalorValidationInfo(
                    Resources.UnsupportedWidthErrorTypeDescription, ValidationInfoStatus.Error, unsupportedWidth);
            }
        }

        public static ValidationInfo UnsupportedFont
        {
            get
            {
                return new RalsalorValidationInfo(
                    Resources.UnsupportedFontErrorTypeDescription, ValidationInfoStatus.Error, unsupportedFontErrorType);
            }
        }

        /// <summary>
        /// Reuses the unsupported font error type with a font size description, so font and font
        /// size problems share one type.
        /// </summary>
        public static ValidationInfo UnsupportedFontSize
        {
            get
            {
                return new RalsalorValidationInfo(
                    Resources.UnsupportedFontSizeErrorTypeDescription, ValidationInfoStatus.Error, unsupportedFontErrorType);
            }
        }

        public static ValidationInfo CyrillicNotSupported
        {
            get
            {
                // Error result for Cyrillic text; the warning below is built from the same error
                // number.
                return new RalsalorValidationInfo(
                    Resources.CyrilicNotSupportedErrorTypeDescription, ValidationInfoStatus.Error, CyrillicNotSupportedErrorType);
            }
        }

        public static ValidationInfo CyrillicMayNotBeSupported
        {
            get
            {
                return new RalsalorValidationInfo(
                    Resources.CyrilicMayNotBeSupportedWarningTypeDescription, ValidationInfoStatus.Warning, CyrilicMayNotBeSupportedWarningType);
            }
        }

        public static ValidationInfo TooSmallSymbol
        {
            get
            {
                return new RalsalorValidationInfo(
                    Resources.TooSmallSymbolErrorTypeDescription, ValidationInfoStatus.Error, tooSmallSymbol);
            }
        }

        public static ValidationInfo UnsupportedChar
        {
            get
            {
                // UnsupportedCharValidator adds this once for each text box that holds at least
                // one character it rejects.
                return new RalsalorValidationInfo(
                    Resources.UnsupportedCharErrorTypeDescription, ValidationInfoStatus.Error, unsupportedCharacter);
            }
        }

        public static ValidationInfo UnsupportedT800Symbol
        {
            get
            {
                return new RalsalorValidationInfo(
                    Resources.UnsupportedT800SymbolErrorTypeDescription, ValidationInfoStatus.Error, unsupportedT800Character);
            }
        }

        public static ValidationInfo UnsupportedT1000Symbol
        {
            get
            {
                return new RalsalorValidationInfo(
                    Resources.UnsupportedT1000SymbolErrorTypeDescription, ValidationInfoStatus.Error, unsupportedT800Character);
            }
        }

        public static ValidationInfo TooBigFontForTwoLinesMarker
        {
            get
            {
                // Error for a two-line marker whose font is too large; its error number is shared
                // with the three-line result.
                return new RalsalorValidationInfo(
                    Resources.TooBigFontForTwoLinesMarkerErrorTypeDescription, ValidationInfoStatus.Error, tooBigFontTwoLinesMarker);
            }
        }

        public static ValidationInfo TooBigFontForThreeLinesMarker
        {
            get
            {
                return new RalsalorValidationInfo(
                    Resources.TooBigFontForThreeLinesMarkerErrorTypeDescription, ValidationInfoStatus.Error, tooBigFontThreeLinesMarker);
            }
        }

        public static ValidationInfo TooLongLineForVerticalHorizontal
        {
            get
            {
                // TooLongLineValidator adds this once for each horizontal text box taller than its
                // limit of 72.
                return new RalsalorValidationInfo(
                    Resources.TooLongLineForVerticalHorizontalErrorTypeDescription, ValidationInfoStatus.Error, tooLongLineForVerticalHorizontal);
            }
        }

        public static ValidationInfo UnsupportedSpacingForVerticalHorizontal
        {
            get
            {
                // Reported as a warning; UnsupportedSpacingValidation adds it for each horizontal
                // text box whose spacing is not Normal.
                return new RalsalorValidationInfo(
                    Resources.UnsupportedSpacingForVerticalHorizontalErrorTypeDescription, ValidationInfoStatus.Warning, unsupportedSpacingForVerticalHorizontal);
            }
        }

        public static ValidationInfo CzechNotSupported
        {
            get
            {
                // Error with its own type and number, separate from the Cyrillic results.
                return new RalsalorValidationInfo(
                    Resources.CzechNotSupportedErrorTypeDescription, ValidationInfoStatus.Error, czechNotSupportedErrorType);
            }
        }
    }
}
