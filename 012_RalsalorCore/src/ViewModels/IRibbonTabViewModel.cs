/*
 * Ribbon tab with its groups, its caption text and the name of its contextual group.
 */
using System.Collections.ObjectModel;

namespace Ralsalor.Core.ViewModels
{
    public interface IRibbonTabViewModel
    {
        ObservableCollection<RibbonGroupViewModel> Groups { get; }

        string Text { get; set; }

        string ContextualGroupName { get; set; }
    }
}
