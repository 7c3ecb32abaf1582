/*
 * Immutable pair of a display label and a value, both set once in the constructor and stored
 * without checks.
 */
namespace Ralsalor.Core.DataImport
{
    public class ComboOption
    {
        public ComboOption(string label, string value)
        {
            Label = label;
            Value = value;
        }

        public string Label { get; }

        public string Value { get; }
    }
}
