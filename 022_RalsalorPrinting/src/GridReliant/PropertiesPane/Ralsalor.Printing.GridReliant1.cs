/*
 * Pairs a name string with a BaselineAlignment value. Both are set once in the constructor and
 * exposed through read-only properties, and the name is stored exactly as given, including null.
 */
namespace Ralsalor.Printing.GridReliant.PropertiesPane
{
    using Norbeza.Core.Components.Enums;

    public class BaselineAlignmentComboOption
    {
        private readonly string name;

        private readonly BaselineAlignment value;

        public BaselineAlignmentComboOption(
            string name,
            BaselineAlignment value)
        {
            this.name = name;
            this.value = value;
        }

        public string Name => name;

        public BaselineAlignment Value => value;
    }
}
