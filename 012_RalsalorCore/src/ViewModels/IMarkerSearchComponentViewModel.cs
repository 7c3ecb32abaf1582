/*
 * Search-and-replace panel state: search and replace text, case sensitivity, replace mode and
 * visibility. Commands search, replace one or all matches, and open or close the panel. The search
 * and replace commands take SearchArgs, and the current set is also held in SearchArguments.
 */
using Ralsalor.Core.CommandParameters;
using Prism.Commands;

namespace Ralsalor.Core.ViewModels
{
    public interface IMarkerSearchComponentViewModel
    {
        bool IsReplace { get; set; }

        bool IsCaseSensitive { get; set; }

        string SearchText { get; set; }

        string ReplaceText { get; set; }

        bool IsVisible { get; set; }

        DelegateCommand<SearchArgs> SearchCommand { get; }

        DelegateCommand<SearchArgs> ReplaceOneCommand { get; }

        DelegateCommand<SearchArgs> ReplaceAllCommand { get; }

        DelegateCommand CloseSearchComponentCommand { get; }

        DelegateCommand<object> OpenSearchComponentCommand { get; }

        SearchArgs SearchArguments { get; set; }
    }
}
