/*
 * Backs the marker search bar. It keeps the search and replace text and flags, mirrors each into a
 * shared SearchArgs object, and exposes search, replace and close commands taken directly from the
 * injected search service. Visibility and replace mode are set from OpenCloseSearchComponentEvent
 * messages, while the open command forwards the replace flag to the service and runs the service's
 * open command. Changes to the texts prompt the replace commands to re-check whether they can
 * execute.
 */
using System;
using Ralsalor.Core.CommandParameters;
using Ralsalor.Core.Services;
using Ralsalor.Core.ViewModels;
using Prism.Commands;
using Prism.Events;
using Prism.Mvvm;
using Ralsalor.NavigatorPane.Events;

namespace Ralsalor.NavigatorPane.ViewModels
{

    
    public class MarkerSearchComponentViewModel : BindableBase, IMarkerSearchComponentViewModel
    {
        private readonly IMarkerSearchService _searchService;
        private bool _isReplace;
        private bool _isCaseSensitive;
        /// <summary>
        /// Both texts start empty rather than null, so the first SearchText change compares against
        /// an empty string.
        /// </summary>
        private string _searchText = string.Empty;
        private string _replaceText = string.Empty;
        private bool _isVisible;
        public bool IsReplace
        {
            get { return _isReplace; }
            set
            {
                _isReplace = value;
                // Each setter writes through to SearchArguments, and it raises PropertyChanged
                // even when the value is unchanged.
                SearchArguments.IsReplace = _isReplace;
                RaisePropertyChanged(nameof(IsReplace));
            }
        }

        public bool IsCaseSensitive
        {
            get { return _isCaseSensitive; }
            set 
            { 
                _isCaseSensitive = value;
                SearchArguments.IsCaseSensitive = _isCaseSensitive;
                RaisePropertyChanged(nameof(IsCaseSensitive));
            }
        }

        public string SearchText
        {
            get { return _searchText; }
            set
            {
                // SearchArguments is updated before the commands are re-checked, and the old
                // _searchText is compared before it is overwritten.
                SearchArguments.SearchText = value;
                SetReplaceButtonCommandsStates(_searchText,value);
                _searchText = value;
                RaisePropertyChanged(nameof(SearchText));
            }
        }

        /// <summary>
        /// Re-checks the replace commands only when the text crosses between empty and non-empty.
        /// For example, "" to "a" raises, "a" to "ab" does not, and "ab" to "" raises; null counts
        /// as empty.
        /// </summary>
        private void SetReplaceButtonCommandsStates(string oldText, string newText)
        {
           var preventSearchOnEmptyText = string.IsNullOrEmpty(oldText) && !string.IsNullOrEmpty(newText);
            var finalizeSearchOnEmptyText = string.IsNullOrEmpty(newText) && !string.IsNullOrEmpty(oldText);

           if (preventSearchOnEmptyText || finalizeSearchOnEmptyText)
            {
                UpdateReplaceButtonCommandsStates();
            }
        }
        private void UpdateReplaceButtonCommandsStates()
        {
            // The ?. skips any command the service did not supply.
            ReplaceOneCommand?.RaiseCanExecuteChanged();
            ReplaceAllCommand?.RaiseCanExecuteChanged();
        }

        public string ReplaceText
        {
            get { return _replaceText; }
            set 
            { 
                _replaceText = value;
                SearchArguments.ReplaceText = _replaceText;
                RaisePropertyChanged(nameof(ReplaceText));
                // Unlike SearchText, every change to the replace text re-checks both replace
                // commands.
                UpdateReplaceButtonCommandsStates();
            }
        }

        public bool IsVisible
        {
            get { return _isVisible; }
            set
            {
                _isVisible = value;
                RaisePropertyChanged(nameof(IsVisible));
            }
        }

        public DelegateCommand<SearchArgs> SearchCommand { get; }

        public DelegateCommand<SearchArgs> ReplaceOneCommand { get; }

        public DelegateCommand<SearchArgs> ReplaceAllCommand { get; }

        public DelegateCommand CloseSearchComponentCommand { get; }

        public DelegateCommand<object> OpenSearchComponentCommand { get; }


        public MarkerSearchComponentViewModel(IMarkerSearchService searchService, IEventAggregator eventAggregator)
        {
            _searchService = searchService;
            // SearchArguments is created first because the property setters and the event handler
            // write into it.
            SearchArguments = new SearchArgs();
           eventAggregator.GetEvent<OpenCloseSearchComponentEvent>().Subscribe(OnOpenCloseSearch);
           OpenSearchComponentCommand = new DelegateCommand<object>(OpenSeachComponentCommandExecute);
           // These are the service's own command instances, so their execute and can-execute logic
           // lives in the service.
           CloseSearchComponentCommand = searchService.CloseSearchControlCommand;
           SearchCommand = searchService.SearchCommand;
           ReplaceOneCommand = searchService.ReplaceOneCommand;
           ReplaceAllCommand = searchService.ReplaceAllCommand;
        }

        private void OnOpenCloseSearch(OpenCloseSearchArgs args)
        {
            // Going through the setters also updates SearchArguments.IsReplace and raises change
            // notifications.
            IsVisible = args.IsShow;
            IsReplace = args.IsReplace;
        }
        private void OpenSeachComponentCommandExecute(object isReplace)
        {
            // Convert.ToBoolean turns null into false and parses strings such as "True"; other
            // text throws FormatException. The replace mode is set on the service before its open
            // command runs.
            _searchService.SetReplace(Convert.ToBoolean(isReplace));
            _searchService.OpenSearchControlCommand.Execute();
        }
        /// <summary>
        /// Because of the public setter, a newly assigned SearchArgs does not receive the values
        /// held in the backing fields until each property is set again.
        /// </summary>
        public SearchArgs SearchArguments { get; set; }
    }
}
