/*
 * A text run whose BaselineAlignment is fixed to Subscript; all text and position logic is
 * inherited from the base class.
 */
using Norbeza.Core.Components.Enums;

namespace Ralsalor.Core.ViewModels.MarkerComponents
{
    public class SubscriptTextBoxRunViewModel : TextBoxRunViewModelBase
    {
        public override BaselineAlignment BaselineAlignment => BaselineAlignment.Subscript;

        public SubscriptTextBoxRunViewModel(string text) : base(text)
        {
        }
    }
}
