/*
 * Holds a string key paired with a SortingMode value, both freely readable and writable.
 */
using Ralsalor.Core.Printing;

namespace Ralsalor.Printing.Models
{
    public class SortingComboModel
    {
        /// <summary>
        /// Stays null until assigned; the setter accepts any string.
        /// </summary>
        private string _Key;

        public string Key
        {
            get { return _Key; }
            set { _Key = value; }
        }

        private SortingMode _Value;
        public SortingMode Value
        {
            get { return _Value; }
            set { _Value = value; }
        }
    }
}
