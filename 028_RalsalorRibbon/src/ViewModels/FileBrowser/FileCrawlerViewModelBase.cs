/*
 * Browses the local file system one directory at a time, listing drives, folders and files under
 * Root with the *.pmark filter. Refresh lists the current Root. The up command moves to the
 * parent, the home command returns to the user directory, and clicking a drive or folder node
 * navigates into it. Each listing runs through the task factory wrapper and replaces the node
 * collection. A listing that reports itself invalid sets IsError and shows nothing. Subclasses
 * supply file nodes and the browse action, and they can use ShowError for an OK-only warning
 * dialog.
 */
using Prism.Commands;
using Ralsalor.Core;
using Ralsalor.Core.Interaction;
using Ralsalor.Core.Wrappers;
using Ralsalor.Ribbon.Properties;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace Ralsalor.Ribbon.ViewModels.FileBrowser;

public abstract class FileCrawlerViewModelBase : FileBrowserViewModelBase, IFileCrawlerViewModel
{
    private const string Filter = "*.pmark";
    private readonly ITaskFactoryWrapper _taskFactoryWrapper;
    private readonly ILocalStorageWrapper _localStorageWrapper;
    private readonly IInteractionViewModel _interactionViewModel;

    private string _root;
    private bool _isError;
    private readonly RapidRangeObservableCollection<ICrawlerNodeViewModel> _nodesCollection;
    private readonly DelegateCommand _directoryUpCommand;
    private readonly DelegateCommand _browseDirectoryCommand;
    private readonly DelegateCommand _gotToHomeFolderCommand;

    /// <summary>
    /// Bound to BrowseDirectoryCommand, which uses the same guard as the up command, so it is
    /// enabled only while Root is non-blank.
    /// </summary>
    protected internal abstract void ExecuteBrowseDirectory();

    protected internal abstract CrawlerFileNodeViewModel CreateFileNode(FileSystemElementInfo fileInfo);

    public string Root
    {
        get => _root;
        set
        {
            _root = value;
            RaisePropertyChanged(nameof(Root));
        }
    }

    public bool IsError
    {
        get => _isError;
        set
        {
            _isError = value;
            RaisePropertyChanged(nameof(IsError));
        }
    }

    public RapidRangeObservableCollection<ICrawlerNodeViewModel> NodesCollection => _nodesCollection;
    public DelegateCommand DirectoryUpCommand => _directoryUpCommand;
    public DelegateCommand BrowseDirectoryCommand => _browseDirectoryCommand;
    public DelegateCommand GotToHomeFolderCommand => _gotToHomeFolderCommand;

    protected FileCrawlerViewModelBase(
        ITaskFactoryWrapper taskFactoryWrapper, 
        ILocalStorageWrapper localStorageWrapper,  
        IInteractionViewModel interactionViewModel)
    {
        _taskFactoryWrapper = taskFactoryWrapper;
        _localStorageWrapper = localStorageWrapper;
        _interactionViewModel = interactionViewModel;

        _nodesCollection = new RapidRangeObservableCollection<ICrawlerNodeViewModel>();

        Root = localStorageWrapper.Directory.UserDirectory;

        // The enabled state of both guarded commands changes only when RefreshCommands raises
        // CanExecuteChanged.
        _directoryUpCommand = new DelegateCommand(DirectoryUpAsync, CanDirectoryUp);
        _browseDirectoryCommand = new DelegateCommand(ExecuteBrowseDirectory, CanDirectoryUp);
        _gotToHomeFolderCommand = new DelegateCommand(GoToHomeFolderAsync);
    }

    private async void GoToHomeFolderAsync()
    {
        Root = _localStorageWrapper.Directory.UserDirectory;
        await RefreshAsync();
    }

    private bool CanDirectoryUp()
    {
        return !string.IsNullOrWhiteSpace(Root);
    }

    private async void DirectoryUpAsync()
    {
        // Root changes before the reload, so RefreshAsync lists the parent.
        Root = _localStorageWrapper.Directory.GetParent(Root);
        await RefreshAsync();
    }

    private async Task GetAsync(string currentDirectory)
    {
        // Wrapped in a delegate so that the listing and node creation run through the task factory
        // wrapper; IsError is also set from inside it.
        Func<IList<ICrawlerNodeViewModel>> ret = () =>
        {
            var fileSystemElements = _localStorageWrapper.Directory.GetChildren(currentDirectory, Filter);

            if (!fileSystemElements.IsValid)
            {
                IsError = true;
                return new List<ICrawlerNodeViewModel>();
            }

            IsError = false;

            List<ICrawlerNodeViewModel> result = new List<ICrawlerNodeViewModel>();

            // Drives come first, then folders, then files, and each group keeps the listing's
            // order. Drive and folder nodes receive SelectDirectoryAsync so that clicking them
            // navigates.
            result.AddRange(fileSystemElements.Where(e => e.Type == PathTypes.Drive).Select(e => (ICrawlerNodeViewModel)new CrawlerDriveNodeViewModel(e, SelectDirectoryAsync)));

            result.AddRange(fileSystemElements.Where(e => e.Type == PathTypes.Directory).Select(e => (ICrawlerNodeViewModel)new CrawlerFolderNodeViewModel(e, SelectDirectoryAsync)));

            result.AddRange(fileSystemElements.Where(e => e.Type == PathTypes.File).Select(CreateFileNode));
            return result;
        };

        try
        {
            // The collection is cleared before the await, so the view shows no nodes while
            // listing. An access exception leaves it empty.
            _nodesCollection.Clear();
            IList<ICrawlerNodeViewModel> nodes = await _taskFactoryWrapper.CreateTaskWithReturnValue(ret);
            _nodesCollection.AddRange(nodes);
        }
        catch (UnauthorizedAccessException)
        {
            _nodesCollection.Clear();
        }
    }

    /// <summary>
    /// Unlike RefreshAsync, this leaves IsBusy unchanged. Root is updated first so the commands
    /// re-evaluate against the new directory.
    /// </summary>
    private async void SelectDirectoryAsync(string directory)
    {
        Root = directory;
        await GetAsync(directory);
        RefreshCommands();
    }

    public override string Name => Resources.FileBrowserFileCrawler;
    public bool IsSelectable => true;

    public override async Task RefreshAsync()
    {
        IsBusy = true;
        await GetAsync(this.Root);
        RefreshCommands();
        IsBusy = false;
    }

    /// <summary>
    /// Overrides should call the base method so the up and browse buttons still update.
    /// </summary>
    protected virtual void RefreshCommands()
    {
        _directoryUpCommand.RaiseCanExecuteChanged();
        _browseDirectoryCommand.RaiseCanExecuteChanged();
    }

    protected void ShowError(string popupTitle, string popupContent)
    {
        CancelableConfirmation confirmation = new CancelableConfirmation
                                              {
                                                  Title = popupTitle,
                                                  Buttons = MessageBoxButton.OK,
                                                  Icon = MessageBoxImage.Exclamation,
                                                  Content = popupContent
                                              };

        _interactionViewModel.ShowConfirmationDialog(confirmation);
    }
}
