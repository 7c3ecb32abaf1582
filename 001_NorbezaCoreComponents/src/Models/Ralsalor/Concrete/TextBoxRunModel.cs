/*
 * A piece of text paired with its baseline alignment, kept as plain data with no copy logic.
 */
using Norbeza.Core.Components.Enums;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;

namespace Norbeza.Core.Components.Models.Ralsalor.Concrete
{
    public class TextBoxRunModel : ITextBoxRunModel
    {
        public string TextValue { get; set; }
        public BaselineAlignment BaselineAlignment { get; set; }
    }
}
