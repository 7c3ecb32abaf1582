/*
 * A text run whose BaselineAlignment is fixed to Superscript; its text, caret and position logic
 * all come from the base class.
 */
using Norbeza.Core.Components.Enums;

namespace Ralsalor.Core.ViewModels.MarkerComponents
{
    public class SuperscriptTextBoxRunViewModel : TextBoxRunViewModelBase
    {
        public override BaselineAlignment BaselineAlignment => BaselineAlignment.Superscript;

        public SuperscriptTextBoxRunViewModel(string text) : base(text)
        {
        }
    }
}
