/*
 * Search and replace commands for markers: open and close the search control, search, replace one,
 * or replace all. SetReplace switches replace mode on or off.
 */
using Prism.Commands;
using Ralsalor.Core.CommandParameters;

namespace Ralsalor.Core.Services
{
    public interface IMarkerSearchService
    {
        DelegateCommand OpenSearchControlCommand { get; }
        DelegateCommand CloseSearchControlCommand { get; }
        DelegateCommand<SearchArgs> SearchCommand { get; }
        DelegateCommand<SearchArgs> ReplaceOneCommand { get; }
        DelegateCommand<SearchArgs> ReplaceAllCommand { get; }
        void SetReplace(bool replace);
    }
}
