/*
 * A group of ribbon buttons in an observable collection, with adjustable spacing.
 */
using System.Collections.ObjectModel;

namespace Ralsalor.Core.ViewModels
{
    public interface IButtonGroup
    {
        ObservableCollection<RibbonButtonViewModel> Buttons { get;}
        int Spacing { get; set; }
    }
}
