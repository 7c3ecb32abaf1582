/*
 * Four position values that ITextPart and ITextInformation carry; the default is Single.
 */
namespace Ralsalor.Common.Enums
{
    public enum TextPositions
    {
        Single,
        First,
        Last,
        Middle
    }
}
