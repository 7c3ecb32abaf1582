/*
 * A view model for creating a document from a product ("media") the user picks out of a filterable
 * list. Initialize builds the product list and the filter combo lists from the supplied media.
 * Each filter property raises a change for MediaCollection, whose default collection view
 * re-applies FilterProduct and the sort order. Choosing a product or a device rebuilds the layout
 * template settings through the navigator service. The create command combines the product,
 * device, template grid and name into a request for the create-document service. Project events
 * decide whether the document can join the open project, and IDataErrorInfo reports a missing name
 * or device once a product is chosen.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Data;
using Prism.Commands;
using Prism.Events;
using Prism.Mvvm;
using Ralsalor.Business.Events;
using Ralsalor.Business.Model.Connection;
using Ralsalor.Business.Service;
using Ralsalor.Business.Service.MediaDimensionDescription;
using Ralsalor.Core;
using Ralsalor.Core.Helpers;
using Ralsalor.Core.Models;
using Ralsalor.Core.Ribbon;
using Ralsalor.Core.Services;
using Ralsalor.Database.Core.Services;
using Ralsalor.Domain.Entities.AppSettings;
using Ralsalor.Ribbon.Models;
using Ralsalor.Ribbon.Properties;

namespace Ralsalor.Ribbon.ViewModels.NewDocument
{
    /// <inheritdoc cref="INewDocumentWithMediaSelectorViewModel"/>
    public class NewDocumentWithMediaSelectorViewModel : BindableBase, INewDocumentWithMediaSelectorViewModel, INewDocumentOptionViewModel, IDataErrorInfo
    {
        /// <summary>
        /// Pack URI formats whose {0} is filled with a lower-cased media type code or with an image
        /// name from a family or device.
        /// </summary>
        private const string MediasFormatKey = "pack://application:,,,/Ralsalor.Resources;component/Images/MediaTypes/Medium/{0}.png";
        private const string MediaFamilyFormatKey = "pack://application:,,,/Ralsalor.Resources;component/Images/MediaFamilies/Medium/{0}.png";
        private const string DeviceFormatKey = "pack://application:,,,/Ralsalor.Resources;component/Images/PrintingDevices/Medium/{0}.png";
        private const string ProductImageUriNonstandart = "pack://application:,,,/Ralsalor.Resources;component/Images/nonstandard_64.png";
        private const string ProductImageUri = "pack://application:,,,/Ralsalor.Resources;component/Images/standard_64.png";
        /// <summary>
        /// Serialises MediaCollection getters, which configure the shared default view of
        /// AllMediaList.
        /// </summary>
        private readonly object _listLock = new object();
        private readonly ICreateDocumentService _newDocumentPresenter;
        private readonly INavigatorManagementService _layoutPreviewBuilder;
        private readonly IFavoriteProfileSettingsManager _favoriteProfilesManager;
        /// <summary>
        /// The first builder that reports support for a media dimension supplies the dimension text
        /// that the product code filter also searches.
        /// </summary>
        private readonly IMediaDimensionDescriptionBuilder[] _descriptionBuilders;
        private int? _selectedFilterMediaFamilyId;
        private int? _selectedFilterMediaTypeId;
        private int? _selectedFilterDeviceId;
        private string _productCodeFilter;
        private string _documentName;
        private IMediaViewModel _selectedProduct;
        private int? _selectedDeviceId;
        private bool _createNewProject;
        private bool _isProjectReadOnly;
        private bool _canAttachToCurrentProject;
        private string _filePath;
        private INewDocumentBackstageDataTemplate _documentBackstageTemplate;
        private bool _isBusy;
        private bool _isChecked;
        /// <summary>
        /// Starts with the standard-products group chosen, so the standard/nonstandard filter is
        /// active before the user touches it.
        /// </summary>
        private int? _selectedStandardProductsGroupId = (int)DataComparableFieldValue.StandardProduct;
        /// <summary>
        /// Both sort descriptions are added to the view together, only when it has none: Id
        /// descending first, then Code ascending as a tiebreaker.
        /// </summary>
        private readonly SortDescription _sortByDescription = new SortDescription(nameof(IMedia.Id), ListSortDirection.Descending);
        private readonly SortDescription _sortDescriptionName = new SortDescription(nameof(IMedia.Code), ListSortDirection.Ascending);
        private DelegateCommand createNewDocumentCommand;
        /// <summary>
        /// Replaced by Initialize. The collection view is fetched for whatever instance this holds
        /// when MediaCollection is read.
        /// </summary>
        private ICollection<IMediaViewModel> _allmediaList = new List<IMediaViewModel>();
        private ICollection<FilterComboViewModel> _standardGroupTypes = new List<FilterComboViewModel>();
        private ICollection<FilterComboViewModel> _mediaFamilies = new List<FilterComboViewModel>();
        private ICollection<FilterComboViewModel> _mediaTypes = new List<FilterComboViewModel>();
        private ICollection<FilterComboViewModel> _devices = new List<FilterComboViewModel>();


        public NewDocumentWithMediaSelectorViewModel(
            ICreateDocumentService createDocumentService, IEventAggregator eventAggregator,
            INavigatorManagementService navigatorManagementService, IFavoriteProfileSettingsManager favoriteProfileSettingsManager,
            IMediaDimensionDescriptionBuilder[] descriptionBuilders)
        {
            _newDocumentPresenter = createDocumentService;
            _layoutPreviewBuilder = navigatorManagementService;
            _favoriteProfilesManager = favoriteProfileSettingsManager;
            _descriptionBuilders = descriptionBuilders;

            // The null-conditional call skips subscribing if the aggregator returns no event. Both
            // handlers feed EnsureAttachedStatus.
            eventAggregator.GetEvent<ProjectOpenedEvent>()?.Subscribe(SubscribeOnOpenProject);
            eventAggregator.GetEvent<ReadOnlySolutionEvent>()?.Subscribe(SetSolutionState);
            // Created before the default name is set, so the DocumentName setter can re-query this
            // command's can-execute.
            CreateNewDocumentCommand = new DelegateCommand(CreateNewDocument, CanCreateNewDocument);
            SetDefaultMarkerSetName();
        }

        public ICollection<IMediaViewModel> AllMediaList
        {
            get => _allmediaList;
            private set => _allmediaList = value;
        }

        public ICollection<FilterComboViewModel> StandardProductGroupTypes
        {
            get => _standardGroupTypes;
            private set => _standardGroupTypes = value;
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
        /// Raises on every assignment, even an unchanged one, and re-queries the command so it is
        /// disabled while a document is being created.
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
        /// On a real change, the callback raises the MediaCollection change so the bound view is
        /// filtered again.
        /// </summary>
        public int? SelectedFilterMediaFamilyId
        {
            get => _selectedFilterMediaFamilyId;
            set => SetProperty(ref _selectedFilterMediaFamilyId, value, () => RaisePropertyChanged(), nameof(SelectedFilterMediaFamilyId));
        }

        public int? SelectedFilterMediaTypeId
        {
            get => _selectedFilterMediaTypeId;
            set => SetProperty(ref _selectedFilterMediaTypeId, value, () => RaisePropertyChanged(), nameof(SelectedFilterMediaTypeId));
        }

        /// <summary>
        /// Only UpdateTemplateSettings assigns this. A null value means no device is selected.
        /// </summary>
        public INewDocumentBackstageDataTemplate DocumentBackstageDataTemplate
        {
            get => _documentBackstageTemplate;
            private set => SetProperty(ref _documentBackstageTemplate, value, nameof(DocumentBackstageDataTemplate));
        }

        public void SetDefaultMarkerSetName()
        {
            // InvariantCulture only controls the composite format. ToShortDateString still uses
            // the current culture's date pattern.
            DocumentName = string.Format(CultureInfo.InvariantCulture, "{0} {1}", Resources.MarkerSetName, DateTime.Now.ToShortDateString());
        }

        /// <summary>
        /// Intentionally empty, so resetting the option leaves every selection and filter as it is.
        /// </summary>
        public void Reset()
        {
        }

        public NewDocumentOptionPriorities Priority => NewDocumentOptionPriorities.MediaSelection;

        private static string MediaImageFormat(IMediaType e)
        {
            // A code such as "Ab.Cd" becomes "ab_cd" before it is placed in the image URI. A null
            // code yields an empty file name.
            var code = e.Code?.Replace(".", "_").ToLower() ?? string.Empty;
            return string.Format(CultureInfo.InvariantCulture, MediasFormatKey, code);
        }

        private bool CanCreateNewDocument()
        {
            // All four must hold: a product with media, a device, a non-blank name, and no
            // creation in progress.
            return SelectedMedia?.Media?.Id != null &&
                   SelectedDeviceId != null &&
                   !string.IsNullOrWhiteSpace(DocumentName) &&
                   !IsBusy;
        }

        private void CreateNewDocument()
        {
            // The returned task is not awaited, so the command returns at once. IsBusy keeps the
            // command disabled until the async work finishes.
            CreateNewDocumentAsync().ConfigureAwait(true);
        }

        private async Task CreateNewDocumentAsync()
        {
            try
            {
                // Set before any work. The finally block clears it even if building the template
                // or creating the document throws.
                IsBusy = true;
                int mediaId = SelectedMedia.Media.Id;
                // Without a template, the grid defaults to one row and one column on both sides.
                // The last argument is true only when a template exists and its DuplicateFrontSide
                // is false, because null == false evaluates to false.
                var layoutGridModel = new LayoutGridModel(
                    DocumentBackstageDataTemplate?.Rows ?? 1,
                    DocumentBackstageDataTemplate?.Cols ?? 1,
                    DocumentBackstageDataTemplate?.BackRows ?? 1,
                    DocumentBackstageDataTemplate?.BackColumns ?? 1,
                    DocumentBackstageDataTemplate?.DuplicateFrontSide == false);
                // GetValueOrDefault turns a missing device into 0. The command's can-execute check
                // normally prevents that by requiring a device.
                string template = _layoutPreviewBuilder.DefaultDocumentTemplate(SelectedDeviceId.GetValueOrDefault(), mediaId, layoutGridModel, false);
                var request = new NewDocumentRequest
                {
                    DocumentName = DocumentName,
                    MediaId = mediaId,
                    PrinterId = SelectedDeviceId,
                    CreateNewProject = CreateNewProject,
                    DocumentTemplate = template,
                };
                await _newDocumentPresenter.CreateNewDocument(request);
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Read-only state arrives by event. It is combined with the last opened project path.
        /// </summary>
        private void SetSolutionState(bool isReadOnly)
        {
            _isProjectReadOnly = isReadOnly;
            EnsureAttachedStatus();
        }

        /// <summary>
        /// Only the file path is kept from the connection data.
        /// </summary>
        private void SubscribeOnOpenProject(IConnectionData connectionData)
        {
            _filePath = connectionData.FilePath;
            EnsureAttachedStatus();
        }

        /// <summary>
        /// The two flags are complementary. With a project path that is not read-only, attaching is
        /// allowed and a new project is off; otherwise a new project is forced on. Each event
        /// overwrites any choice the user made.
        /// </summary>
        private void EnsureAttachedStatus()
        {
            CanAttachToCurrentProject = !string.IsNullOrEmpty(_filePath) && !_isProjectReadOnly;
            CreateNewProject = string.IsNullOrEmpty(_filePath) || _isProjectReadOnly;
        }

        /// <summary>Создание карточки нового продукта на выбор, на которой потом отразиться и слой наносима и дизайн</summary>
        /// <param name="medias">Доступные продукты</param>
        public void Initialize(IList<IMedia> medias)
        {
            // Each product view model gets the manager's Save as its callback. The code ordering
            // here is superseded by the view's sort descriptions when displayed.
            AllMediaList = medias
                  .Select(e => new MediaViewModel(e, _favoriteProfilesManager.Save))
                  .OrderBy(i => i.MediaCode)
                  .ToList<IMediaViewModel>();
            // Distinct relies on the family objects' own equality, so duplicates merge only if
            // instances compare equal. The same holds for types and devices below.
            MediaFamilies = AllMediaList
                .Select(i => i.Media.Family).Distinct()
                .Select(e => new FilterComboViewModel(e.Id, e.Name, string.Format(CultureInfo.InvariantCulture, MediaFamilyFormatKey, e.ImageName))).ToList();
            MediaTypes = AllMediaList
                .Select(i =>
                    i.Media.MediaDimension.MediaType).Distinct()
                     .OrderBy(i => i.Code)
                .Select(e => new FilterComboViewModel(e.Id, e.Code, MediaImageFormat(e))
                ).ToList();
            // Only devices whose Id appears in the supported printers list become filter options.
            // The list is fetched once per device checked.
            Devices = AllMediaList.SelectMany(i => i.Media.Devices)
                                  .Where(i => PrintersCodes.SupportedPrinters().Contains(i.Id)).Distinct().OrderBy(i => i.Code)
                                  .Select(e => new FilterComboViewModel(e.Id, e.Code, string.Format(CultureInfo.InvariantCulture, DeviceFormatKey, e.ImageName))
                                  ).ToList();
            // Two fixed entries whose ids are the values IsMediaNotPassedByStandartProduct later
            // converts to a boolean.
            StandardProductGroupTypes = new List<FilterComboViewModel>
            {
                new FilterComboViewModel(
                    (int)DataComparableFieldValue.NonstandardProduct,
                    Resources.NonstandardProducts,ProductImageUriNonstandart),
                new FilterComboViewModel(
                    (int) DataComparableFieldValue.StandardProduct,
                    Resources.StandardProducts,
                    ProductImageUri)
            };
            // Favourites are marked only after the list exists. Products whose Id is in the saved
            // profile list get SetFavorite.
            var favoriteProfiles = _favoriteProfilesManager.GetFavoriteProfiles();
            AllMediaList
                .Where(i => favoriteProfiles.Contains(i.Media.Id)).ForEach(i => i.SetFavorite());
        }

        public string DocumentName
        {
            get => _documentName;
            set
            {
                // The command is re-queried only when the name actually changed.
                if (SetProperty(ref _documentName, value, nameof(DocumentName)))
                {
                    CreateNewDocumentCommand?.RaiseCanExecuteChanged();
                }
            }
        }

        public IMediaViewModel SelectedMedia
        {
            get => _selectedProduct;
            // SelectProduct runs only when a different product is assigned.
            set => SetProperty(ref _selectedProduct, value, SelectProduct, nameof(SelectedMedia));
        }

        /// <summary>
        /// Device choice prefers the device filter; otherwise it takes a product's sole device. For
        /// example, with no device filter and a product whose only device has Id 7, the device
        /// becomes 7. A product with several devices keeps the previously selected device.
        /// </summary>
        private void SelectProduct()
        {
            CreateNewDocumentCommand?.RaiseCanExecuteChanged();
            var previousDeviceId = SelectedDeviceId;
            if (SelectedFilterDeviceId is not null)
            {
                SelectedDeviceId = SelectedFilterDeviceId;
            }
            else if (_selectedProduct?.MediaDevices?.Count == 1)
            {
                SelectedDeviceId = _selectedProduct?.MediaDevices?.FirstOrDefault()?.Id;
            }
            // The template depends on the product too, so rebuild it when the device stayed the same.
            if (previousDeviceId == SelectedDeviceId)
            {
                UpdateTemplateSettings(SelectedDeviceId);
            }
            // These two are raised so the bindings query IDataErrorInfo again. The indexer
            // validates them only once SelectedMedia is non-null.
            RaisePropertyChanged(nameof(DocumentName));
            RaisePropertyChanged(nameof(SelectedDeviceId));
        }

        public int? SelectedDeviceId
        {
            get => _selectedDeviceId;
            // ChangeDevice runs only when the id actually changes. That is why SelectProduct
            // handles the unchanged case itself.
            set => SetProperty(ref _selectedDeviceId, value, ChangeDevice, nameof(SelectedDeviceId));
        }

        private void ChangeDevice()
        {
            UpdateTemplateSettings(SelectedDeviceId);
            CreateNewDocumentCommand?.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// A null id clears the template. Otherwise the template is built for the device and the
        /// current product's media, which may be null.
        /// </summary>
        private void UpdateTemplateSettings(int? id)
        {
            INewDocumentBackstageDataTemplate template = null;
            if (id.HasValue)
            {
                template = _layoutPreviewBuilder.CreateNewDocumentTemplateSettings(id.Value, SelectedMedia?.Media);
            }
            DocumentBackstageDataTemplate = template;
        }

        public string Title => Resources.MediaSelectorOptionButtonContent;

        public bool IsChecked
        {
            get => _isChecked;
            set => SetProperty(ref _isChecked, value, nameof(IsChecked));
        }

        /// <summary>
        /// A plain property with no change notification. The constructor assigns it once.
        /// </summary>
        public DelegateCommand CreateNewDocumentCommand
        {
            get => createNewDocumentCommand;
            set => createNewDocumentCommand = value;
        }

        /// <summary>
        /// Setting a device filter also selects that device. Clearing the filter leaves the
        /// selected device unchanged.
        /// </summary>
        public int? SelectedFilterDeviceId
        {
            get => _selectedFilterDeviceId;
            set
            {
                if (!SetProperty(ref _selectedFilterDeviceId, value, () => RaisePropertyChanged(), nameof(SelectedFilterDeviceId)))
                {
                    return;
                }

                // Checked only after a real change, because an unchanged value returns early
                // above.
                if (SelectedFilterDeviceId.HasValue)
                {
                    SelectedDeviceId = SelectedFilterDeviceId;
                }
            }
        }

        public int? SelectedStandardProductsGroupId
        {
            get => _selectedStandardProductsGroupId;
            set => SetProperty(ref _selectedStandardProductsGroupId, value, () => RaisePropertyChanged(), nameof(SelectedStandardProductsGroupId));
        }

        /// <summary>
        /// Raises on every assignment. EnsureAttachedStatus sets it whenever a project event
        /// arrives.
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

        public bool CanAttachToCurrentProject
        {
            get => _canAttachToCurrentProject;
            set => SetProperty(ref _canAttachToCurrentProject, value, nameof(CanAttachToCurrentProject));
        }

        public string ProductCodeFilter
        {
            get => _productCodeFilter;
            set => SetProperty(ref _productCodeFilter, value, () => RaisePropertyChanged(), nameof(ProductCodeFilter));
        }

        /// <summary>
        /// Parameterless overload used as the change callback by every filter property. It
        /// refreshes only MediaCollection.
        /// </summary>
        private void RaisePropertyChanged()
        {
            RaisePropertyChanged(nameof(MediaCollection));
        }

        /// <summary>
        /// Items that are not the concrete MediaViewModel type, or that carry no media, are hidden
        /// from the list.
        /// </summary>
        private bool FilterProduct(object item)
        {
            if (item is not MediaViewModel productViewModel)
            {
                return false;
            }

            var media = productViewModel.Media;
            return media is not null && PassedFilter(media);
        }

        /// <summary>
        /// A product is shown only if it passes all five filters. Each check returns false, meaning
        /// passed, when its filter is unset.
        /// </summary>
        private bool PassedFilter(IMedia media)
        {
            return !CheckIsNotPassedByProductCode(media)
            && !CheckIsNotPassedByMediaDevice(media)
            && !IsNotPassedByMediaFamily(media)
            && !IsNotPassedByMediaTypeFilter(media)
            && !IsMediaNotPassedByStandartProduct(media);
        }

        private bool CheckIsNotPassedByProductCode(IMedia media)
        {
            var description = _descriptionBuilders.FirstOrDefault(o => o.IsSupported(media.MediaDimension));
            var mediaDimensionName = description?.Build(media.MediaDimension) ?? string.Empty;
            // An empty filter passes everything. Otherwise the text must occur, ignoring case, in
            // the product code or in the built dimension description; for example, "ab" matches
            // the code "XAB-1".
            return !string.IsNullOrEmpty(ProductCodeFilter) && media.Code.IndexOf(ProductCodeFilter, StringComparison.OrdinalIgnoreCase) == -1 && mediaDimensionName.IndexOf(ProductCodeFilter, StringComparison.OrdinalIgnoreCase) == -1;
        }

        private bool IsMediaNotPassedByStandartProduct(IMedia media)
        {
            // Checks the field rather than the property. The effect is the same, since the getter
            // returns the field.
            if (!_selectedStandardProductsGroupId.HasValue)
            {
                return false;
            }

            // Convert.ToBoolean on the boxed int treats 0 as false and any other value as true.
            // That result is compared with the product's IsStandard flag.
            bool selectedStandard = Convert.ToBoolean(SelectedStandardProductsGroupId, CultureInfo.InvariantCulture);
            return media.IsStandard != selectedStandard;
        }

        private bool CheckIsNotPassedByMediaDevice(IMedia media)
        {
            // Fails only when a device filter is set and none of the product's devices has that
            // Id.
            return SelectedFilterDeviceId.HasValue && media.Devices.All(i => i.Id != SelectedFilterDeviceId);
        }

        private bool IsNotPassedByMediaTypeFilter(IMedia media)
        {
            // Fails when a type filter is set and the product's media type Id differs.
            return SelectedFilterMediaTypeId.HasValue && media.MediaDimension.MediaType.Id != SelectedFilterMediaTypeId;
        }

        private bool IsNotPassedByMediaFamily(IMedia media)
        {
            // Fails when a family filter is set and the product's family Id differs.
            return SelectedFilterMediaFamilyId.HasValue && media.Family.Id != SelectedFilterMediaFamilyId;
        }
        /// <summary>
        /// CollectionViewSource returns the same default view for the same AllMediaList instance.
        /// Each read reassigns Filter, which makes the view re-evaluate its items, so raising this
        /// property is how filter edits take effect.
        /// </summary>
        public ICollectionView MediaCollection
        {
            get
            {
                lock (_listLock)
                {
                    var view = CollectionViewSource.GetDefaultView(AllMediaList);
                    if (view == null)
                    {
                        return null;
                    }
                    view.Filter = FilterProduct;
                    // Adding sort descriptions only when none exist keeps repeated reads from
                    // stacking duplicate entries.
                    if (view.SortDescriptions.Count == 0)
                    {
                        view.SortDescriptions.Add(_sortByDescription);
                        view.SortDescriptions.Add(_sortDescriptionName);
                    }
                    return view;
                }
            }
        }

        /// <summary>
        /// Until a product is chosen every column reports no error, so an empty form shows no
        /// validation messages.
        /// </summary>
        public string this[string columnName]
        {
            get
            {
                string error = string.Empty;
                if (SelectedMedia is null)
                {
                    return error;
                }

                // Only DocumentName and SelectedDeviceId are validated. Any other property name
                // yields an empty string.
                switch (columnName)
                {
                    case nameof(DocumentName):
                        error = CheckConditionProjectNameIsValid();
                        break;
                    case nameof(SelectedDeviceId):
                        error = CheckConditionDeviceIdIsValid();
                        break;
                    default:
                        error = string.Empty;
                        break;
                }

                return error;
            }
        }

        private string CheckConditionProjectNameIsValid()
        {
            string error = string.Empty;
            if (string.IsNullOrWhiteSpace(DocumentName))
            {
                error = Resources.DocumentNameEmptyErrorMessage;
            }

            return error;
        }

        private string CheckConditionDeviceIdIsValid()
        {
            string error = string.Empty;
            if (!SelectedDeviceId.HasValue)
            {
                error = Resources.NotSelectedPrintingDevice;
            }

            return error;
        }

        /// <summary>
        /// Always null, so the object never reports an error as a whole.
        /// </summary>
        public string Error => null;

        /// <summary>
        /// Raised when the view loads so the list binds to the configured, filtered view.
        /// </summary>
        public void OnLoaded(object sender, RoutedEventArgs e)
        {
            RaisePropertyChanged(nameof(MediaCollection));
        }

        public string GraphicsPath => "Images/Product/";
    }
}
