/*
 * Pairs a display name with a BaselineAlignment value, so a combo box can show the name and hand
 * back the value; both are fixed at construction.
 */
using Norbeza.Core.Components.Enums;

namespace Ralsalor.NavigatorPane.ViewModels
{
    public class BaselineAlignmentComboOption
    {
        private readonly string _name;
        private readonly BaselineAlignment _value;

        public BaselineAlignmentComboOption(string name, BaselineAlignment value)
        {
            _name = name;
            _value = value;
        }

        public string Name
        {
            get { return _name; }
        }

        public BaselineAlignment Value
        {
            get { return _value; }
        }
    }
}
