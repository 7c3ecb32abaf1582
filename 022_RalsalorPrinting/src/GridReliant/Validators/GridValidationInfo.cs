/*
 * Collects the grid printer validation results as static members of a ValidationInfo subclass.
 * Every property or method builds a new instance on each call, pairing a message from the
 * project's resources with an Error or Warning status and a ValidationErrorType. Grid-specific
 * error types are created once as static fields, while text length, character count and font size
 * results reuse the shared ValidationErrorType.TextTooLong and FontTooBig values. Validators such
 * as the text length, vertical margin and symbol underline checks add these results to the lists
 * they return. The constructors are protected, so results come only from these members or a
 * subclass.
 */
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.MarkerComponents.Validation;

namespace Ralsalor.Printing.GridReliant.Validators
{
    public class GridValidationInfo : ValidationInfo
    {
        /// <summary>
        /// Built once during type initialization, each passing the same resource string as both
        /// constructor arguments. Every result of one kind then carries the same
        /// ValidationErrorType object.
        /// </summary>
        private static readonly ValidationErrorType ImageWidthTooBigErrorType = new ValidationErrorType(Ralsalor.Printing.GridReliant.Properties.Resources.ImageWidthTooBigErrorTypeName, Ralsalor.Printing.GridReliant.Properties.Resources.ImageWidthTooBigErrorTypeName);
        private static readonly ValidationErrorType ImageHeightTooBigErrorType = new ValidationErrorType(Ralsalor.Printing.GridReliant.Properties.Resources.ImageHeightTooBigErrorTypeName, Ralsalor.Printing.GridReliant.Properties.Resources.ImageHeightTooBigErrorTypeName);
        private static readonly ValidationErrorType BarcodeWidthTooBigErrorType = new ValidationErrorType(Ralsalor.Printing.GridReliant.Properties.Resources.BarcodeWidthTooBigErrorTypeName, Ralsalor.Printing.GridReliant.Properties.Resources.BarcodeWidthTooBigErrorTypeName);
        private static readonly ValidationErrorType BarcodeHeightTooBigErrorType = new ValidationErrorType(Ralsalor.Printing.GridReliant.Properties.Resources.BarcodeHeightTooBigErrorTypeName, Ralsalor.Printing.GridReliant.Properties.Resources.BarcodeHeightTooBigErrorTypeName);
        private static readonly ValidationErrorType UnsupportedBarcodeCharacterErrorType = new ValidationErrorType(Ralsalor.Printing.GridReliant.Properties.Resources.UnsupportedBarcodeCharacterErrorTypeName, Ralsalor.Printing.GridReliant.Properties.Resources.UnsupportedBarcodeCharacterErrorTypeName);
        /// <summary>
        /// Built from the same resource strings as UnsupportedBarcodeCharacterErrorType, yet a
        /// separate object.
        /// </summary>
        private static readonly ValidationErrorType InvalidBarcodeChecksumErrorType = new ValidationErrorType(Ralsalor.Printing.GridReliant.Properties.Resources.UnsupportedBarcodeCharacterErrorTypeName, Ralsalor.Printing.GridReliant.Properties.Resources.UnsupportedBarcodeCharacterErrorTypeName);
        private static readonly ValidationErrorType PpqMinMarginWarningType = new ValidationErrorType(Ralsalor.Printing.GridReliant.Properties.Resources.PpqMinMarginWarningTypeName, Ralsalor.Printing.GridReliant.Properties.Resources.PpqMinMarginWarningTypeName);
        /// <summary>
        /// Likewise built from the PpqMinMargin resource strings, as a separate object from
        /// PpqMinMarginWarningType.
        /// </summary>
        private static readonly ValidationErrorType MinVerticalMarginWarningType = new ValidationErrorType(Ralsalor.Printing.GridReliant.Properties.Resources.PpqMinMarginWarningTypeName, Ralsalor.Printing.GridReliant.Properties.Resources.PpqMinMarginWarningTypeName);
        private static readonly ValidationErrorType SymbolUnderlineNotSupportedErrorType = new ValidationErrorType(Ralsalor.Printing.GridReliant.Properties.Resources.SymbolUnderlineNotSupportedErrorTypeName, Ralsalor.Printing.GridReliant.Properties.Resources.SymbolUnderlineNotSupportedErrorTypeName);
        private static readonly ValidationErrorType SymbolInMultilineTextNotSupportedErrorType = new ValidationErrorType(Ralsalor.Printing.GridReliant.Properties.Resources.SymbolInMultilineTextNotSupportedErrorTypeName, Ralsalor.Printing.GridReliant.Properties.Resources.SymbolInMultilineTextNotSupportedErrorTypeName);
        private static readonly ValidationErrorType SuperscriptOrSubscriptInMultilineTextNotSupportedErrorType = new ValidationErrorType(Ralsalor.Printing.GridReliant.Properties.Resources.SuperscriptOrSubscriptInMultilineTextNotSupportedErrorTypeName, Ralsalor.Printing.GridReliant.Properties.Resources.SuperscriptOrSubscriptInMultilineTextNotSupportedErrorTypeName);

        /// <summary>
        /// Reading this property twice gives two distinct objects. This and the next two properties
        /// are typed GridValidationInfo, while the remaining members expose ValidationInfo.
        /// </summary>
        public static GridValidationInfo TextInCellTooLong { get { return new GridValidationInfo(Ralsalor.Printing.GridReliant.Properties.Resources.ValidationMessageTextWidthOverflow, ValidationInfoStatus.Error, ValidationErrorType.TextTooLong); } }

        /// <summary>
        /// Shares ValidationErrorType.TextTooLong with TextInCellTooLong, so only the message
        /// separates the two.
        /// </summary>
        public static GridValidationInfo TextTooLongToBeEncoded { get { return new GridValidationInfo(Ralsalor.Printing.GridReliant.Properties.Resources.ValidationMessageTextTooLongToBeCorrectlyEncoded, ValidationInfoStatus.Error, ValidationErrorType.TextTooLong); } }
        public static GridValidationInfo FontSizeTooBig { get { return new GridValidationInfo(Ralsalor.Printing.GridReliant.Properties.Resources.ValidationMessageTextHeightOverflow, ValidationInfoStatus.Error, ValidationErrorType.FontTooBig); } }
        /// <summary>
        /// Image and barcode size errors each get their own grid-specific error type.
        /// </summary>
        public static ValidationInfo ImageWidthTooBig { get { return new GridValidationInfo(Ralsalor.Printing.GridReliant.Properties.Resources.ValidationMessageImageWidthTooBigErrorTypeDescription, ValidationInfoStatus.Error, ImageWidthTooBigErrorType); } }
        public static ValidationInfo ImageHeightTooBig { get { return new GridValidationInfo(Ralsalor.Printing.GridReliant.Properties.Resources.ValidationMessageImageHeightTooBigErrorTypeDescription, ValidationInfoStatus.Error, ImageHeightTooBigErrorType); } }
        public static ValidationInfo BarcodeWidthTooBig { get { return new GridValidationInfo(Ralsalor.Printing.GridReliant.Properties.Resources.ValidationMessageBarcodeWidthTooBigErrorTypeDescription, ValidationInfoStatus.Error, BarcodeWidthTooBigErrorType); } }
        public static ValidationInfo BarcodeHeightTooBig { get { return new GridValidationInfo(Ralsalor.Printing.GridReliant.Properties.Resources.ValidationMessageBarcodeHeightTooBigErrorTypeDescription, ValidationInfoStatus.Error, BarcodeHeightTooBigErrorType); } }
        public static ValidationInfo UnsupportedBarcodeCharacter { get { return new GridValidationInfo(Ralsalor.Printing.GridReliant.Properties.Resources.ValidationMessageUnsupportedBarcodeCharacterErrorTypeDescription, ValidationInfoStatus.Error, UnsupportedBarcodeCharacterErrorType); } }

        /// <summary>
        /// string.Format fills the resource's placeholder with the identifier. The result carries
        /// BarcodeWidthTooBigErrorType, the same error type as BarcodeWidthTooBig.
        /// </summary>
        public static ValidationInfo UnsupportedApplicationIdentifierLength(string applicationIdentifier) { return new GridValidationInfo(string.Format(Ralsalor.Printing.GridReliant.Properties.Resources.ValidationMessageUnsupportedApplicationIdentifierLengthErrorTypeDescription, applicationIdentifier), ValidationInfoStatus.Error, BarcodeWidthTooBigErrorType); }

        /// <summary>
        /// Formatted the same way, but under UnsupportedBarcodeCharacterErrorType.
        /// </summary>
        public static ValidationInfo UnsupportedApplicationIdentifierContent(string applicationIdentifier) { return new GridValidationInfo(string.Format(Ralsalor.Printing.GridReliant.Properties.Resources.ValidationMessageUnsupportedApplicationIdentifierLengthContentErrorTypeDescription, applicationIdentifier), ValidationInfoStatus.Error, UnsupportedBarcodeCharacterErrorType); }

        /// <summary>
        /// Character count problems are filed under the general TextTooLong type, like the text
        /// length results.
        /// </summary>
        public static ValidationInfo UnsupportedBarcodeCharacterCount { get { return new GridValidationInfo(Ralsalor.Printing.GridReliant.Properties.Resources.ValidationMessageUnsupportedBarcodeCharacterCountErrorTypeDescription, ValidationInfoStatus.Error, ValidationErrorType.TextTooLong); } }
        public static ValidationInfo InvalidBarcodeChecksum { get { return new GridValidationInfo(Ralsalor.Printing.GridReliant.Properties.Resources.ValidationMessageInvalidBarcodeChecksumErrorTypeDescription, ValidationInfoStatus.Error, InvalidBarcodeChecksumErrorType); } }

        /// <summary>
        /// This is a Warning, not an error. Format argument 0 is the media code and 1 is the
        /// margin, so MinMargin(code, 10m) places the code and 10 into the horizontal margin
        /// format.
        /// </summary>
        public static ValidationInfo MinMargin(string mediaCode, decimal margin)
            => new GridValidationInfo(string.Format(Ralsalor.Printing.GridReliant.Properties.Resources.MinHorizontalMarginWarningTypeDescriptionFormat, mediaCode, margin), ValidationInfoStatus.Warning, PpqMinMarginWarningType);

        /// <summary>
        /// MinVerticalMarginValidator passes its threshold here, so the message reports the
        /// required minimum, not the frame's actual margin.
        /// </summary>
        public static ValidationInfo MinVerticalMargin(string mediaCode, decimal margin)
            => new GridValidationInfo(string.Format(Ralsalor.Printing.GridReliant.Properties.Resources.MinVerticalMarginWarningTypeDescriptionFormat, mediaCode, margin), ValidationInfoStatus.Warning, MinVerticalMarginWarningType);

        /// <summary>
        /// Three text feature errors, each with its own error type.
        /// </summary>
        public static ValidationInfo SymbolUnderlineNotSupported { get { return new GridValidationInfo(Ralsalor.Printing.GridReliant.Properties.Resources.SymbolUnderlineNotSupportedErrorTypeDescription, ValidationInfoStatus.Error, SymbolUnderlineNotSupportedErrorType); } }
        public static ValidationInfo SymbolInMultilineTextNotSupported { get { return new GridValidationInfo(Ralsalor.Printing.GridReliant.Properties.Resources.SymbolInMultilineTextNotSupportedErrorTypeDescription, ValidationInfoStatus.Error, SymbolInMultilineTextNotSupportedErrorType); } }
        public static ValidationInfo SuperscriptOrSubscriptInMultilineTextNotSupported { get { return new GridValidationInfo(Ralsalor.Printing.GridReliant.Properties.Resources.SuperscriptOrSubscriptInMultilineTextNotSupportedErrorTypeDescription, ValidationInfoStatus.Error, SuperscriptOrSubscriptInMultilineTextNotSupportedErrorType); } }

        /// <summary>
        /// A Warning, yet it carries UnsupportedBarcodeCharacterErrorType, the same type as the
        /// unsupported character error.
        /// </summary>
        public static ValidationInfo DeprecatedBarcodeType { get { return new GridValidationInfo(Ralsalor.Printing.GridReliant.Properties.Resources.ValidationMessageDeprecatedBarcodeErrorTypeDescription, ValidationInfoStatus.Warning, UnsupportedBarcodeCharacterErrorType); } }

        /// <summary>
        /// Takes the status and error type from an existing result and replaces only the message.
        /// </summary>
        protected GridValidationInfo(string message, IValidationInfo validationInfo)
            : base(message, validationInfo.Status, validationInfo.ErrorType)
        {

        }

        /// <summary>
        /// Every static member above goes through this constructor.
        /// </summary>
        protected GridValidationInfo(string message, ValidationInfoStatus status, ValidationErrorType errorType)
            : base(message, status, errorType)
        {

        }
    }
}
