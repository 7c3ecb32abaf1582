/*
 * Backs the ribbon backstage "New" page, which builds a new document from a chosen media and
 * printer. At construction it loads media that belong to supported printers and this app, derives
 * the filter combo lists from that media, and marks the user's favorites. Filter setters raise a
 * change for MediaCollection, so the binding reads the getter again and the default view
 * re-applies FilterMedias. Choosing a media or a device rebuilds the template settings through the
 * navigator service. The command is enabled by CanCreateNewDocument and sends a
 * NewDocumentRequest. Project-opened and read-only events decide whether the document joins the
 * open project or starts a new one.
 */
using Prism.Commands;
using Prism.Events;
using Prism.Mvvm;
using Ralsalor.Business.Events;
using Ralsalor.Business.Model.Connection;
using Ralsalor.Business.Service;
using Ralsalor.Business.Service.MediaDimensionDescription;
using Ralsalor.Core;
using Ralsalor.Core.Helpers;
using Ralsalor.Core.Ribbon;
using Ralsalor.Core.Services;
using Ralsalor.Core.ViewModels;
using Ralsalor.Database.Core.Services;
using Ralsalor.Domain.Entities;
using Ralsalor.Domain.Entities.AppSettings;
using Ralsalor.Domain.Interfaces.AppSettings;
using Ralsalor.Ribbon.Properties;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;

namespace Ralsalor.Ribbon.ViewModels
{
    public class NewDocumentBackstageViewModel : BindableBase, INewDocumentBackstageViewModel, IRibbonBackstageItemViewModel, IDataErrorInfo
    {
        private readonly IMediaRepository _mediaRepository;
        private readonly ICreateDocumentService _createDocumentService;
        private readonly INavigatorManagementService _navigatorManagementService;
        private readonly IFavoriteProfileSettingsManager _favoriteProfileSettingsManager;
        private readonly IMediaDimensionDescriptionBuilder[] _descriptionBuilders;
        /// <summary>
        /// Used only by the MediaCollection getter, so getting the default view and setting its
        /// filter and sort run one call at a time.
        /// </summary>
        private readonly object _mediaCollectionLock = new object();
        private string _productCodeFilter;
        private int? _selectedFilterMediaFamilyId;
        private int? _selectedFilterMediaTypeId;
        private int? _selectedFilterDeviceId;
        private string _markerSetName;
        private IMediaViewModel _selectedMedia;
        private int? _selectedDeviceId;
        private bool _createNewProject;
        private bool _isCanCreateNewDocument;
        private bool _isReadOnlySolution;
        private string _openedProjectPath;
        private INewDocumentBackstageDataTemplate _documentBackstageDataTemplate;
        /// <summary>
        /// Starts at 1, so the first display shows only standard products. FilterOnlyStandard turns
        /// 1 into true and hides media whose IsStandard is false.
        /// </summary>
        private int? _selectedStandardProductsGroupId = 1;
        private bool _isBusy;
        /// <summary>
        /// The full list, filled once at construction. Filtering and sorting happen in the default
        /// collection view over it, and the list itself is not changed.
        /// </summary>
        private ICollection<MediaViewModel>  _allMediaList;
        private ICollection<FilterComboViewModel> _standardProductGroupTypes;
        private ICollection<FilterComboViewModel> _mediaFamilies;
        private ICollection<FilterComboViewModel> _mediaTypes;
        private ICollection<FilterComboViewModel> _devices;

        /// <summary>
        /// Both sort descriptions are added to the view once, creation time first and then code, so
        /// the newest media come first and ties are ordered by code.
        /// </summary>
        private readonly SortDescription _sortByCreateTimeDescending =
            new SortDescription(nameof(MediaViewModel.CreateTime), ListSortDirection.Descending);
        private readonly SortDescription _sortByCodeAscending =
            new SortDescription("Code", ListSortDirection.Ascending);

        /// <summary>
        /// Each GetEvent result is checked with ?. so a missing event means no subscription. The
        /// collections and the command are built last.
        /// </summary>
        public NewDocumentBackstageViewModel(
            IMediaRepository mediaRepository,
            ICreateDocumentService createDocumentService,
            IEventAggregator eventAggregator,
            INavigatorManagementService navigatorManagementService,
            IFavoriteProfileSettingsManager favoriteProfileSettingsManager,
            IMediaDimensionDescriptionBuilder[] descriptionBuilders)
        {
            _mediaRepository = mediaRepository;
            _createDocumentService = createDocumentService;
            _navigatorManagementService = navigatorManagementService;
            _favoriteProfileSettingsManager = favoriteProfileSettingsManager;
            _descriptionBuilders = descriptionBuilders;
            eventAggregator.GetEvent<ProjectOpenedEvent>()?.Subscribe(OnProjectOpened);
            eventAggregator.GetEvent<ReadOnlySolutionEvent>()?.Subscribe(OnReadOnlySolution);
            CreateFiltersCollections();
        }

        /// <summary>
        /// Each filter list is derived from the loaded media, so a combo offers only families,
        /// types and devices that some media actually has. Distinct uses the equality of the
        /// family, type and device objects.
        /// </summary>
        private void CreateFiltersCollections()
        {
            // Each MediaViewModel receives the favorites manager's Save method as a callback. The
            // list is ordered by MediaCode, but the view applies its own sort on top.
            AllMediaList = _mediaRepository.GetBySupportedPrinterIds(PrintersCodes.SupportedPrinters())
                                           .Where(x => x.SupportedApp.HasFlag(SupportedApp.RalsalorRibbon))
                                           .Select(x => new MediaViewModel(x, _favoriteProfileSettingsManager.Save))
                                           .OrderBy(x => x.MediaCode).ToList();

            MediaFamilies = AllMediaList.Select(x => x.Media.Family).Distinct()
                                        .Select(x => new FilterComboViewModel(x.Id, x.Name,
                                                                              string.Format(CultureInfo.InvariantCulture,
                                                                                            @"MediaFamily_{0}",
                                                                                            x.ImageName)))
                                        .ToList();

            MediaTypes = AllMediaList.Select(x => x.Media.MediaDimension.MediaType).Distinct().OrderBy(x => x.Code)
                                     .Select(x => new FilterComboViewModel(x.Id, x.Code, CreateTypeImageName(x))).ToList();

            // Devices are filtered by the supported printer ids again, because a media can list
            // devices outside that set.
            Devices = AllMediaList.SelectMany(x => x.Media.Devices).Where(x => PrintersCodes.SupportedPrinters().Contains(x.Id))
                                  .Distinct().OrderBy(x => x.Code)
                                  .Select(x => new FilterComboViewModel(x.Id, x.Code,
                                                                        string.Format(CultureInfo.InvariantCulture,
                                                                                      @"Device_{0}",
                                                                                      x.ImageName))).ToList();

            // Ids 0 and 1 line up with Convert.ToBoolean in FilterOnlyStandard: 0 becomes false
            // (nonstandard only) and 1 becomes true (standard only).
            StandardProductGroupTypes = new List<FilterComboViewModel>
                                        {
                                            new FilterComboViewModel(0, Resources.NonstandardProducts, @"Favorite_Off"),
                                            new FilterComboViewModel(1, Resources.StandardProducts, @"Favorite_On")
                                        };

            // The command must exist before SetDefaultMarkerSetName, so that the DocumentName
            // setter raises CanExecuteChanged on a live command.
            CreateNewDocumentCommand = new DelegateCommand(CreateNewDocumentCommandHandler, CanCreateNewDocument);
            SetDefaultMarkerSetName();

            // Favorites are matched by media id, and every matching view model is flagged through
            // SetFavorite.
            var favoriteMediaForCurrentUser = _favoriteProfileSettingsManager.GetFavoriteProfiles();

            AllMediaList.Where(x => favoriteMediaForCurrentUser.Contains(x.Media.Id)).ForEach(x => x.SetFavorite());
        }

        /// <summary>
        /// Spaces become underscores and the code is lowercased, so a code "Roll 50" gives
        /// "MediaType_roll_50". A null code gives "MediaType_".
        /// </summary>
        private static string CreateTypeImageName(IMediaType mediaType) {
            var modifiedCode = mediaType.Code?.Replace(@" ", @"_").ToLower() ?? string.Empty;
            return string.Format(CultureInfo.InvariantCulture, @"MediaType_{0}", modifiedCode);
        }

        /// <summary>
        /// Must stay consistent with the validation indexer and with the setters that raise
        /// CanExecuteChanged. IsBusy raises it as well, so the button state follows the busy flag.
        /// </summary>
        private bool CanCreateNewDocument()
        {
            // All four conditions must hold. The IsBusy check disables the button while a create
            // request is running, which prevents a second submission.
            return SelectedMedia?.Media?.Id != null && SelectedDeviceId.HasValue &&
                   !string.IsNullOrWhiteSpace(DocumentName) && !IsBusy;
        }

        /// <summary>
        /// Setting IsBusy to true first disables the command through RaiseCanExecuteChanged. The
        /// finally block clears it whether the awaited call completes or throws. The command's
        /// guard ensures SelectedMedia and SelectedDeviceId are set here.
        /// </summary>
        private async void CreateNewDocumentCommandHandler()
        {
            IsBusy = true;
            try
            {
                var mediaId = SelectedMedia.Media.Id;
                // If no template settings exist, each row and column count falls back to 1. The
                // last argument is true only when a template exists and its DuplicateFrontSide is
                // false. With a null template, null == false is false, so false is passed.
                var templateData = _navigatorManagementService
                    .DefaultDocumentTemplate(SelectedDeviceId.GetValueOrDefault(), mediaId, DocumentBackstageDataTemplate?.Rows ?? 1,
                                  DocumentBackstageDataTemplate?.Cols ?? 1, DocumentBackstageDataTemplate?.BackRows ?? 1, DocumentBackstageDataTemplate?.BackColumns ?? 1,
                                  DocumentBackstageDataTemplate?.DuplicateFrontSide == false);

                var newDocument = new NewDocumentRequest
                                  {
                                      DocumentName = DocumentName,
                                      MediaId = mediaId,
                                      PrinterId = SelectedDeviceId,
                                      CreateNewProject = CreateNewProject,
                                      DocumentTemplate = templateData
                                  };

                await _createDocumentService.CreateNewDocument(newDocument);
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Stores the flag and then recomputes the project choice. OnProjectOpened does the same
        /// with the file path.
        /// </summary>
        private void OnReadOnlySolution(bool isReadOnly)
        {
            _isReadOnlySolution = isReadOnly;
            TrySetCreateNewPrjAndCanCreateNewDoc();
        }

        private void OnProjectOpened(IConnectionData connectionData)
        {
            _openedProjectPath = connectionData.FilePath;
            TrySetCreateNewPrjAndCanCreateNewDoc();
        }

        /// <summary>
        /// CreateNewProject is always the negation of CanAttachToCurrentProject. With no open
        /// project, or a read-only solution, attach is false and new project is true. With an open,
        /// writable project, attach is true and new project is false. Each event overwrites any
        /// choice the user made.
        /// </summary>
        private void TrySetCreateNewPrjAndCanCreateNewDoc()
        {
            CanAttachToCurrentProject = !string.IsNullOrEmpty(_openedProjectPath) && !_isReadOnlySolution;
            CreateNewProject = string.IsNullOrEmpty(_openedProjectPath) || _isReadOnlySolution;
        }

        public ICollection<MediaViewModel> AllMediaList
        {
            get => _allMediaList;
            private set => _allMediaList = value;
        }

        public ICollection<FilterComboViewModel> StandardProductGroupTypes
        {
            get => _standardProductGroupTypes;
            private set => _standardProductGroupTypes = value;
        }

        public ICollection<FilterComboViewModel> MediaFamilies
        {
            get => _mediaFamilies;
            private set => _mediaFamilies = value;
        }

        public ICollection<FilterComboViewModel> MediaTypes
        {
            get => _mediaTypes;
            private set => _mediaTypes = value;
        }

        public ICollection<FilterComboViewModel> Devices
        {
            get => _devices;
            private set => _devices = value;
        }

        /// <summary>
        /// There is no equality check, so every assignment raises PropertyChanged and refreshes the
        /// command state.
        /// </summary>
        public bool IsBusy
        {
            get => _isBusy;
            set
            {
                _isBusy = value;
                RaisePropertyChanged(nameof(IsBusy));
                CreateNewDocumentCommand?.RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// Raising MediaCollection makes the binding read the getter again, which assigns the
        /// filter again so the view re-evaluates its items. The other filter setters follow the
        /// same pattern.
        /// </summary>
        public int? SelectedFilterMediaFamilyId
        {
            get => _selectedFilterMediaFamilyId;
            set
            {
                if (Equals(value, _selectedFilterMediaFamilyId))
                {
                    return;
                }

                _selectedFilterMediaFamilyId = value;
                RaisePropertyChanged(nameof(SelectedFilterMediaFamilyId));
                RaisePropertyChanged(nameof(MediaCollection));
            }
        }

        public int? SelectedFilterMediaTypeId
        {
            get => _selectedFilterMediaTypeId;
            set
            {
                if (Equals(value, _selectedFilterMediaTypeId))
                {
                    return;
                }

                _selectedFilterMediaTypeId = value;
                RaisePropertyChanged(nameof(SelectedFilterMediaTypeId));
                RaisePropertyChanged(nameof(MediaCollection));
            }
        }

        /// <summary>
        /// Only SetDocumentTemplateData assigns this, and it passes null when no device is
        /// selected.
        /// </summary>
        public INewDocumentBackstageDataTemplate DocumentBackstageDataTemplate
        {
            get => _documentBackstageDataTemplate;
            private set
            {
                if (Equals(value, _documentBackstageDataTemplate))
                {
                    return;
                }

                _documentBackstageDataTemplate = value;
                RaisePropertyChanged(nameof(DocumentBackstageDataTemplate));
            }
        }

        /// <summary>
        /// The date comes from ToShortDateString, which uses the current culture. Only the join of
        /// the two parts uses the invariant culture.
        /// </summary>
        public void SetDefaultMarkerSetName()
        {
            DocumentName = string.Format(CultureInfo.InvariantCulture, @"{0} {1}", Resources.MarkerSetName, DateTime.Now.ToShortDateString());
        }

        /// <summary>
        /// The value is stored in _markerSetName. A change re-evaluates the command, because an
        /// empty or whitespace name disables it.
        /// </summary>
        public string DocumentName
        {
            get => _markerSetName;
            set
            {
                if (value == _markerSetName)
                {
                    return;
                }

                _markerSetName = value;
                RaisePropertyChanged(nameof(DocumentName));
                CreateNewDocumentCommand?.RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// The device is chosen in this order: a set device filter wins; otherwise a media with
        /// exactly one device selects that device; otherwise the previous device stays. The
        /// template is rebuilt here and again in the SelectedDeviceId setter when the device
        /// changes. DocumentName and SelectedDeviceId are raised last so bindings re-query the
        /// indexer, whose errors depend on SelectedMedia.
        /// </summary>
        public IMediaViewModel SelectedMedia
        {
            get => _selectedMedia;
            set
            {
                if (Equals(value, _selectedMedia))
                {
                    return;
                }

                _selectedMedia = value;
                RaisePropertyChanged(nameof(SelectedMedia));
                CreateNewDocumentCommand?.RaiseCanExecuteChanged();

                if (SelectedFilterDeviceId != null)
                {
                    SelectedDeviceId = SelectedFilterDeviceId;
                }
                else if (_selectedMedia?.MediaDevices?.Count == 1)
                {
                    SelectedDeviceId = _selectedMedia.MediaDevices.FirstOrDefault()?.Id;
                }

                // The template settings depend on the media too, so rebuild them for the new media.
                SetDocumentTemplateData(_selectedDeviceId);

                RaisePropertyChanged(nameof(DocumentName));
                RaisePropertyChanged(nameof(SelectedDeviceId));
            }
        }

        /// <summary>
        /// A change rebuilds the template, because the settings depend on the device as well as the
        /// media.
        /// </summary>
        public int? SelectedDeviceId
        {
            get => _selectedDeviceId;
            set
            {
                if (value == _selectedDeviceId)
                {
                    return;
                }

                _selectedDeviceId = value;
                RaisePropertyChanged(nameof(SelectedDeviceId));

                // The template settings depend on the device and the current media. The media
                // setter rebuilds them as well when only the media changes.
                SetDocumentTemplateData(_selectedDeviceId);

                CreateNewDocumentCommand?.RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// Passes SelectedMedia?.Media, so the service can receive a null media when none is
        /// selected.
        /// </summary>
        private void SetDocumentTemplateData(int? selectedDeviceId)
        {
            INewDocumentBackstageDataTemplate frontBackData = null;
            if (selectedDeviceId.HasValue)
            {
                frontBackData = _navigatorManagementService.CreateNewDocumentTemplateSettings(selectedDeviceId.Value, SelectedMedia?.Media);
            }
            DocumentBackstageDataTemplate = frontBackData;
        }

        public DelegateCommand CreateNewDocumentCommand { get; set; }

        /// <summary>
        /// A non-null filter device also becomes the selected device. Clearing the filter leaves
        /// the selected device unchanged.
        /// </summary>
        public int? SelectedFilterDeviceId
        {
            get => _selectedFilterDeviceId;
            set
            {
                if (Equals(value, _selectedFilterDeviceId))
                {
                    return;
                }

                _selectedFilterDeviceId = value;

                RaisePropertyChanged(nameof(SelectedFilterDeviceId));
                RaisePropertyChanged(nameof(MediaCollection));
                if (SelectedFilterDeviceId != null)
                {
                    SelectedDeviceId = SelectedFilterDeviceId;
                }
            }
        }

        /// <summary>
        /// Null turns the standard/nonstandard filter off. FilterOnlyStandard then returns false
        /// for every media.
        /// </summary>
        public int? SelectedStandardProductsGroupId
        {
            get => _selectedStandardProductsGroupId;
            set
            {
                if (Equals(value, _selectedStandardProductsGroupId))
                {
                    return;
                }

                _selectedStandardProductsGroupId = value;
                RaisePropertyChanged(nameof(SelectedStandardProductsGroupId));
                RaisePropertyChanged(nameof(MediaCollection));
            }
        }

        /// <summary>
        /// There is no equality check. TrySetCreateNewPrjAndCanCreateNewDoc assigns this on every
        /// project or read-only event.
        /// </summary>
        public bool CreateNewProject
        {
            get => _createNewProject;
            set
            {
                _createNewProject = value;
                RaisePropertyChanged(nameof(CreateNewProject));
            }
        }

        /// <summary>
        /// The value is stored in _isCanCreateNewDocument.
        /// </summary>
        public bool CanAttachToCurrentProject
        {
            get => _isCanCreateNewDocument;
            set
            {
                if (value == _isCanCreateNewDocument)
                {
                    return;
                }

                _isCanCreateNewDocument = value;
                RaisePropertyChanged(nameof(CanAttachToCurrentProject));
            }
        }

        /// <summary>
        /// An empty or null filter text disables the text match in FilterByString.
        /// </summary>
        public string ProductCodeFilter
        {
            get => _productCodeFilter;
            set
            {
                if (value == _productCodeFilter)
                {
                    return;
                }

                _productCodeFilter = value;
                RaisePropertyChanged(nameof(ProductCodeFilter));
                RaisePropertyChanged(nameof(MediaCollection));
            }
        }

        /// <summary>
        /// This overload is the predicate the collection view calls. An item that is not a
        /// MediaViewModel, or has no Media, is hidden.
        /// </summary>
        private bool FilterMedias(object obj)
        {
            var media = (obj as MediaViewModel)?.Media;

            return media != null && FilterMedias(media);
        }

        /// <summary>
        /// Each FilterByX method returns true to exclude a media. A media is shown only when none
        /// of them excludes it, and the || stops at the first exclusion.
        /// </summary>
        private bool FilterMedias(IMedia mediaViewModel)
        {
            return !(FilterByString(mediaViewModel) || FilterByDevice(mediaViewModel) || FilterByType(mediaViewModel)
                     || FilterByFamily(mediaViewModel) || FilterOnlyStandard(mediaViewModel));
        }

        /// <summary>
        /// The first builder whose IsSupported accepts the dimension produces a description, or an
        /// empty string if none does. A media is excluded only when the filter text appears in
        /// neither its code nor that description, ignoring case. For example, the filter "ab" keeps
        /// the code "XAB1".
        /// </summary>
        private bool FilterByString(IMedia media)
        {
            var descriptionBuilder = _descriptionBuilders?.FirstOrDefault(db => db.IsSupported(media.MediaDimension));

            var productCode = descriptionBuilder?.Build(media.MediaDimension) ?? string.Empty;

            return !string.IsNullOrEmpty(ProductCodeFilter) && media.Code.IndexOf(ProductCodeFilter, StringComparison.OrdinalIgnoreCase) == -1 &&
                   productCode.IndexOf(ProductCodeFilter, StringComparison.OrdinalIgnoreCase) == -1;
        }

        /// <summary>
        /// The nullable id is boxed and converted, and any nonzero value becomes true. For example,
        /// 1 keeps only standard media and 0 keeps only nonstandard media.
        /// </summary>
        private bool FilterOnlyStandard(IMedia mediaViewModel) {
            if (_selectedStandardProductsGroupId == null) {
                return false;
            }

            var filterOnlyStandard = Convert.ToBoolean(SelectedStandardProductsGroupId, CultureInfo.InvariantCulture);

            return mediaViewModel.IsStandard != filterOnlyStandard;
        }

        /// <summary>
        /// A media whose Devices list is empty is excluded whenever a device filter is set, because
        /// All on an empty sequence returns true.
        /// </summary>
        private bool FilterByDevice(IMedia media)
        {
            return _selectedFilterDeviceId.HasValue && media.Devices.All(x => x.Id != _selectedFilterDeviceId);
        }

        private bool FilterByType(IMedia media)
        {
            return _selectedFilterMediaTypeId.HasValue && media.MediaDimension.MediaType.Id != _selectedFilterMediaTypeId;
        }

        private bool FilterByFamily(IMedia media)
        {
            return _selectedFilterMediaFamilyId.HasValue && media.Family.Id != _selectedFilterMediaFamilyId;
        }

        /// <summary>
        /// GetDefaultView returns the same view for the same list, so the Count check adds the sort
        /// descriptions only once. The filter is assigned again on every read.
        /// </summary>
        public ICollectionView MediaCollection
        {
            get
            {
                lock (_mediaCollectionLock)
                {
                    var mediaView = CollectionViewSource.GetDefaultView(AllMediaList);
                    if (mediaView != null)
                    {
                        mediaView.Filter = FilterMedias;
                        if (mediaView.SortDescriptions.Count == 0)
                        {
                            mediaView.SortDescriptions.Add(_sortByCreateTimeDescending);
                            mediaView.SortDescriptions.Add(_sortByCodeAscending);
                        }
                    }

                    return mediaView;
                }
            }
        }

        /// <summary>
        /// Returns no errors until a media is selected, so a fresh page shows no validation marks.
        /// Only DocumentName and SelectedDeviceId are checked, using the same conditions as
        /// CanCreateNewDocument.
        /// </summary>
        public string this[string columnName]
        {
            get
            {
                string error = string.Empty;

                if (SelectedMedia == null)
                {
                    return error;
                }

                switch (columnName)
                {
                    case nameof(DocumentName):
                    {
                        error = CheckDocumentName();
                        break;
                    }
                    case nameof(SelectedDeviceId):
                    {
                        error = CheckDeviceSelection();
                        break;
                    }
                    default:
                    {
                        error = string.Empty;
                        break;
                    }
                }

                return error;
            }
        }

        private string CheckDocumentName()
        {
            var error = string.Empty;
            if (string.IsNullOrWhiteSpace(DocumentName))
            {
                error = Resources.MarkerSetNameError;
            }

            return error;
        }

        private string CheckDeviceSelection()
        {
            var error = string.Empty;

            if (!SelectedDeviceId.HasValue)
            {
                error = Resources.MarkerSetDeviceNullError;
            }

            return error;
        }

        /// <summary>
        /// Returning null means the object reports no errors for itself as a whole. Errors are
        /// reported per property through the indexer only.
        /// </summary>
        public string Error => null;

        /// <summary>
        /// Priority, Header and the flags below describe this page as a backstage entry. Command is
        /// null and CloseOnClick is false, so selecting the entry runs no command.
        /// </summary>
        public byte Priority => BackstageItemsPriority.ItemNew;

        public bool CloseOnClick => false;

        public DelegateCommand Command => null;

        public string Header => Resources.New;

        public bool IsSelectable => false;

        public bool IsGroupSeparator => false;

        /// <summary>
        /// Raising MediaCollection when the page loads makes the binding fetch the view again, so
        /// the filter and sort are applied to it.
        /// </summary>
        public void OnLoaded(object sender, RoutedEventArgs e)
        {
            RaisePropertyChanged(nameof(MediaCollection));
        }
    }
}
