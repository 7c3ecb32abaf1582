/*
 * A plain run on the baseline. The inline converters in this namespace give Baseline text full
 * size and zero margin.
 */
using Norbeza.Core.Components.Enums;

namespace Ralsalor.Core.ViewModels.MarkerComponents
{
    public class TextRunViewModel : TextBoxRunViewModelBase
    {
        public override BaselineAlignment BaselineAlignment => BaselineAlignment.Baseline;

        public TextRunViewModel(string text) : base(text)
        {
        }
    }
}
