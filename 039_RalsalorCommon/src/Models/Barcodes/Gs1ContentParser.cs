/*
 * Checks and normalises GS1 element strings given either in bracketed form, such as "(01)…(10)AB",
 * or as raw concatenated text with the group separator (U+001D) between elements. Both paths walk
 * the input one element at a time: find the code in Gs1ApplicationIdentifiers, cut its data, check
 * its length and characters, then append it to two outputs. The encoded output is code plus data,
 * with the caller's separator after elements lacking a predefined length; the other output is
 * bracketed human-readable text. After each element, a running count of code and data characters
 * (separators excluded) is checked against the caller's maximum. Every public overload runs the
 * same private TryParse, which also yields a validation result.
 */
using System.Text;
using Norbeza.Core.Components.Enums;

namespace Ralsalor.Common.Models.Barcodes
{
    public class Gs1ContentParser : IGs1ContentParser
    {
        /// <summary>
        /// Raw input is always split on this character, whatever separator the caller passes; the
        /// caller's separator appears only in the encoded output.
        /// </summary>
        private const char GroupSeparatorValue = '\u001D';

        /// <summary>
        /// This is the punctuation allowed by the default character set, which serves
        /// Gs1DataType.X. It includes '(' and ')', so bracketed data may contain brackets.
        /// </summary>
        private const string Cset82SpecialCharacters = "!\"%&'()*+,-./:;<=>?_";

        /// <summary>
        /// This is the punctuation allowed by Gs1DataType.Y.
        /// </summary>
        private const string Cset39SpecialCharacters = "#-/";

        /// <summary>
        /// Callers such as the Data Matrix and QR code wrappers pass this back as the output
        /// separator, so their encoded output uses the same separator as raw input.
        /// </summary>
        public char GroupSeparator => GroupSeparatorValue;

        public bool TryParse(string value, char variableLengthSeparator, out Gs1Content result)
        {
            // int.MaxValue leaves the total length effectively unlimited.
            return TryParse(value, variableLengthSeparator, int.MaxValue, out result, out _);
        }

        public bool TryParse(string value, char variableLengthSeparator, int maximumDataLength, out Gs1Content result)
        {
            return TryParse(value, variableLengthSeparator, maximumDataLength, out result, out _);
        }

        public IGs1BarcodeValidationResult Validate(string value, char variableLengthSeparator)
        {
            return Validate(value, variableLengthSeparator, int.MaxValue);
        }

        /// <summary>
        /// Runs the full parse and keeps only the validation result. On success it has Success
        /// true, a null code and BarcodeErrorType.None.
        /// </summary>
        public IGs1BarcodeValidationResult Validate(string value, char variableLengthSeparator, int maximumDataLength)
        {
            TryParse(value, variableLengthSeparator, maximumDataLength, out _, out var result);
            return result;
        }

        /// <summary>
        /// Throws ArgumentException on any failure, dropping the error type and code that Validate
        /// would report.
        /// </summary>
        public Gs1Content Parse(string value, char variableLengthSeparator)
        {
            if (!TryParse(value, variableLengthSeparator, out var result))
            {
                throw new System.ArgumentException("Invalid GS1 content.", nameof(value));
            }

            return result;
        }

        private static bool TryParse(string value,
            char variableLengthSeparator,
            int maximumDataLength,
            out Gs1Content result,
            out IGs1BarcodeValidationResult validationResult)
        {
            result = null;

            // Null and empty input are both reported as NoContent with no code.
            if (string.IsNullOrEmpty(value))
            {
                validationResult = Failure(null, BarcodeErrorType.NoContent);
                return false;
            }

            // Only the first character chooses the form: input starting with '(' is parsed
            // entirely as bracketed, and anything else entirely as raw.
            if (value[0] == '(')
            {
                return TryParseHumanReadableValue(value,
                    variableLengthSeparator,
                    maximumDataLength,
                    out result,
                    out validationResult);
            }

            return TryParseRawValue(value,
                variableLengthSeparator,
                maximumDataLength,
                out result,
                out validationResult);
        }

        /// <summary>
        /// Each pass reads "(code)" at the current position, takes the data up to the next
        /// bracketed code the table recognises (or the end), then validates and appends it. A '('
        /// that does not start a known code stays in the data. For example,
        /// "(01)09501101530003(10)AB" gives data "09501101530003" for 01 and "AB" for 10. The
        /// encoded value is "010950110153000310AB" with no separator, because 01 has the predefined
        /// flag, and the counted length is 2+14+2+2 = 20.
        /// </summary>
        private static bool TryParseHumanReadableValue(string value,
            char variableLengthSeparator,
            int maximumDataLength,
            out Gs1Content result,
            out IGs1BarcodeValidationResult validationResult)
        {
            var encodedValue = new StringBuilder();
            var humanReadableValue = new StringBuilder();
            var totalDataLength = 0;

            var position = 0;
            while (position < value.Length)
            {
                if (!TryReadHumanReadableIdentifier(value,
                    position,
                    out var identifier,
                    out var dataStart))
                {
                    result = null;
                    validationResult = Failure(null, BarcodeErrorType.ContentFault);
                    return false;
                }

                // Searching from dataStart means that in "(01)(10)AB" the data for 01 is empty,
                // which then fails the minimum length check with Length.
                var nextIdentifierPosition = FindNextHumanReadableIdentifier(value, dataStart);
                var dataEnd = nextIdentifierPosition < 0 ? value.Length : nextIdentifierPosition;
                var data = value.Substring(dataStart, dataEnd - dataStart);
                var dataValidationError = ValidateData(data, identifier);
                if (dataValidationError != BarcodeErrorType.None)
                {
                    result = null;
                    validationResult = Failure(identifier.Value, dataValidationError);
                    return false;
                }

                encodedValue.Append(identifier.Value);
                encodedValue.Append(data);
                humanReadableValue.Append('(');
                humanReadableValue.Append(identifier.Value);
                humanReadableValue.Append(')');
                humanReadableValue.Append(data);
                totalDataLength += identifier.Value.Length + data.Length;

                // The limit is checked after appending, so the error names the element that pushed
                // the total over.
                if (totalDataLength > maximumDataLength)
                {
                    result = null;
                    validationResult = Failure(identifier.Value, BarcodeErrorType.Length);
                    return false;
                }

                // No separator is written after the last element, nor after elements with a
                // predefined length.
                if (nextIdentifierPosition >= 0 && !identifier.HasPredefinedLength)
                {
                    encodedValue.Append(variableLengthSeparator);
                }

                position = dataEnd;
            }

            result = new Gs1Content(encodedValue.ToString(), humanReadableValue.ToString());
            validationResult = Success();
            return true;
        }

        /// <summary>
        /// Reads each code by longest table match. Data for a fixed-length code is taken by count;
        /// other data runs to the next group separator or the end. The character after each element
        /// is then checked. After a predefined-length element a group separator is rejected.
        /// Otherwise there must be exactly one group separator with more text after it, and that
        /// separator is replaced by the caller's separator in the encoded output.
        /// </summary>
        private static bool TryParseRawValue(string value,
            char variableLengthSeparator,
            int maximumDataLength,
            out Gs1Content result,
            out IGs1BarcodeValidationResult validationResult)
        {
            var encodedValue = new StringBuilder();
            var humanReadableValue = new StringBuilder();
            var totalDataLength = 0;

            var position = 0;
            while (position < value.Length)
            {
                if (!TryReadIdentifier(value, position, out var identifier))
                {
                    result = null;
                    validationResult = Failure(null, BarcodeErrorType.ContentFault);
                    return false;
                }

                position += identifier.Value.Length;

                // This is looked up once per element from the start of its data. It ends variable
                // data and also detects a separator inside fixed-length data.
                var separatorPosition = value.IndexOf(GroupSeparatorValue, position);
                int dataEnd;

                // Taking the data by count lets the next code follow immediately without a
                // separator.
                if (identifier.HasFixedLength)
                {
                    dataEnd = position + identifier.MaximumLength;
                    // Too few characters left for the full length is reported as Length.
                    if (dataEnd > value.Length)
                    {
                        result = null;
                        validationResult = Failure(identifier.Value, BarcodeErrorType.Length);
                        return false;
                    }

                    // A group separator inside the fixed span is reported as ContentFault, not
                    // Length.
                    if (separatorPosition >= position && separatorPosition < dataEnd)
                    {
                        result = null;
                        validationResult =
                            Failure(identifier.Value, BarcodeErrorType.ContentFault);
                        return false;
                    }
                }
                else
                {
                    // With no separator left, the data runs to the end of the input.
                    dataEnd = separatorPosition < 0 ? value.Length : separatorPosition;
                }

                var data = value.Substring(position, dataEnd - position);
                var dataValidationError = ValidateData(data, identifier);
                if (dataValidationError != BarcodeErrorType.None)
                {
                    result = null;
                    validationResult = Failure(identifier.Value, dataValidationError);
                    return false;
                }

                encodedValue.Append(identifier.Value);
                encodedValue.Append(data);
                humanReadableValue.Append('(');
                humanReadableValue.Append(identifier.Value);
                humanReadableValue.Append(')');
                humanReadableValue.Append(data);
                totalDataLength += identifier.Value.Length + data.Length;

                if (totalDataLength > maximumDataLength)
                {
                    result = null;
                    validationResult = Failure(identifier.Value, BarcodeErrorType.Length);
                    return false;
                }

                position = dataEnd;
                // End of input needs no separator, so nothing is checked after the last element.
                if (position < value.Length)
                {
                    if (identifier.HasPredefinedLength)
                    {
                        if (value[position] == GroupSeparatorValue)
                        {
                            result = null;
                            validationResult =
                                Failure(identifier.Value, BarcodeErrorType.ContentFault);
                            return false;
                        }
                    }
                    else
                    {
                        // A trailing group separator, as in data ending "AB" followed by U+001D,
                        // fails here with ContentFault. Two separators in a row pass this check,
                        // but then the next code lookup starts at the second separator and fails.
                        if (value[position] != GroupSeparatorValue || position + 1 == value.Length)
                        {
                            result = null;
                            validationResult =
                                Failure(identifier.Value, BarcodeErrorType.ContentFault);
                            return false;
                        }

                        encodedValue.Append(variableLengthSeparator);
                        position++;
                    }
                }
            }

            result = new Gs1Content(encodedValue.ToString(), humanReadableValue.ToString());
            validationResult = Success();
            return true;
        }

        /// <summary>
        /// Accepts "(" followed by 2 to 4 characters and ")". With '(' at index 0, the first ')'
        /// must be at index 3, 4 or 5, so "(1)" or a ')' further away returns false. The text
        /// between the brackets must be a table key, and dataStart points just past ')'.
        /// </summary>
        private static bool TryReadHumanReadableIdentifier(string value,
            int position,
            out Gs1ApplicationIdentifier identifier,
            out int dataStart)
        {
            identifier = null;
            dataStart = 0;

            if (position >= value.Length || value[position] != '(')
            {
                return false;
            }

            var closingBracketPosition = value.IndexOf(')', position + 1);
            if (closingBracketPosition < position + 3 || closingBracketPosition > position + 5)
            {
                return false;
            }

            var identifierCode = value.Substring(position + 1, closingBracketPosition - position - 1);
            if (!Gs1ApplicationIdentifiers.All.TryGetValue(identifierCode, out identifier))
            {
                return false;
            }

            dataStart = closingBracketPosition + 1;
            return true;
        }

        /// <summary>
        /// Tries every '(' from position onward and returns the first one that starts a known code.
        /// Each failed candidate advances one character, and -1 means none was found.
        /// </summary>
        private static int FindNextHumanReadableIdentifier(string value, int position)
        {
            while (position < value.Length)
            {
                position = value.IndexOf('(', position);
                if (position < 0)
                {
                    return -1;
                }

                if (TryReadHumanReadableIdentifier(value,
                    position,
                    out _,
                    out _))
                {
                    return position;
                }

                position++;
            }

            return -1;
        }

        /// <summary>
        /// Tries lengths 4, 3 and 2 in that order, so the longest matching table key wins. Lengths
        /// that would run past the end are skipped, and no match leaves identifier null.
        /// </summary>
        private static bool TryReadIdentifier(string value, int position, out Gs1ApplicationIdentifier identifier)
        {
            for (var length = 4; length >= 2; length--)
            {
                if (position + length <= value.Length)
                {
                    var key = value.Substring(position, length);
                    if (Gs1ApplicationIdentifiers.All.TryGetValue(key, out identifier))
                    {
                        return true;
                    }
                }
            }

            identifier = null;
            return false;
        }

        /// <summary>
        /// Length is checked before characters, so data that is too long and also has bad
        /// characters reports Length.
        /// </summary>
        private static BarcodeErrorType ValidateData(string value, Gs1ApplicationIdentifier identifier)
        {
            if (value.Length < identifier.MinimumLength || value.Length > identifier.MaximumLength)
            {
                return BarcodeErrorType.Length;
            }

            if (!AreAllowedCharacters(value, identifier.DataType))
            {
                return BarcodeErrorType.ContentFault;
            }

            return BarcodeErrorType.None;
        }

        private static bool AreAllowedCharacters(string value, Gs1DataType dataType)
        {
            foreach (var character in value)
            {
                if (!IsAllowedCharacter(character, dataType))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Gs1DataType.X has no case of its own; it and any other type value fall to the default
        /// set. Only ASCII ranges are accepted, so accented letters fail every set.
        /// </summary>
        private static bool IsAllowedCharacter(char value, Gs1DataType dataType)
        {
            switch (dataType)
            {
                case Gs1DataType.N:
                    return value >= '0' && value <= '9';
                case Gs1DataType.Y:
                    return (value >= '0' && value <= '9') ||
                           (value >= 'A' && value <= 'Z') ||
                           Cset39SpecialCharacters.IndexOf(value) >= 0;
                case Gs1DataType.Z:
                    return (value >= '0' && value <= '9') ||
                           (value >= 'A' && value <= 'Z') ||
                           (value >= 'a' && value <= 'z') ||
                           value == '-' ||
                           value == '_';
                default:
                    return (value >= '0' && value <= '9') ||
                           (value >= 'A' && value <= 'Z') ||
                           (value >= 'a' && value <= 'z') ||
                           Cset82SpecialCharacters.IndexOf(value) >= 0;
            }
        }

        private static IGs1BarcodeValidationResult Success()
        {
            return new Gs1BarcodeValidationResult(true, null, BarcodeErrorType.None);
        }

        /// <summary>
        /// The code is null only when no element could be read, as with empty input or an unknown
        /// code.
        /// </summary>
        private static IGs1BarcodeValidationResult Failure(string applicationIdentifier,
            BarcodeErrorType errorType)
        {
            return new Gs1BarcodeValidationResult(false, applicationIdentifier, errorType);
        }
    }
}
