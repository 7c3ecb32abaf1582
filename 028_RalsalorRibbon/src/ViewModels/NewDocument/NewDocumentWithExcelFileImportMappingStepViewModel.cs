/*
 * Lets the user map each distinct combination of selected Excel column values to a media item
 * during a new-document import. UpdateFromContext builds one descriptor per combination from the
 * import context rows and reapplies any saved maps. UpdateContext writes the matching choices back
 * as MediaMaps. A superior descriptor acts as a bulk editor: each selection change on it is pushed
 * to every descriptor whose available list holds that value. Initialize must run before the other
 * methods, since they read the media list and the superior descriptor it sets up.
 */
namespace Ralsalor.Ribbon.ViewModels.NewDocument;

using Domain.Entities.AppSettings;
using Prism.Commands;
using Prism.Events;
using Properties;
using Ralsalor.Ribbon.Models;
using Ralsalor.Ribbon.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using Ralsalor.Core.Helpers;

public partial class NewDocumentWithExcelFileImportMappingStepViewModel : NewDocumentWithExcelFileImportStepViewModelBase,
    INewDocumentWithExcelFileImportStepViewModel
{
    private IList<IMedia>? _medias;
    private readonly IEventAggregator _eventAggregator;

    private readonly IExcelBasedMediaMapImportExportService _excelBasedMediaMapImportExportservice;
    /// <summary>
    /// Null until Initialize first runs, despite the non-nullable type; Initialize checks for that
    /// before unsubscribing.
    /// </summary>
    private IExcelMediaDescriptorViewModel _superiorDescriptor = null!;
    private readonly ObservableCollection<IExcelMediaDescriptorViewModel> _mediaDescriptors;
    private readonly DelegateCommand _exportMapCommand;
    private readonly DelegateCommand _importMapCommand;

    public byte StepNumber => 3;

    public string Title => Resources.MapMaterialStepTitle;

    public string Description => Resources.MapMaterialStepDescription;

    public NewDocumentWithExcelFileImportMappingStepViewModel(
        IEventAggregator eventAggregator,
        IExcelBasedMediaMapImportExportService excelBasedMediaMapImportExportService) : base(eventAggregator)
    {
        this._eventAggregator = eventAggregator;
        this._excelBasedMediaMapImportExportservice = excelBasedMediaMapImportExportService;

        this._mediaDescriptors = new ObservableCollection<IExcelMediaDescriptorViewModel>();

        this._exportMapCommand = new DelegateCommand(this.ExportMapping);
        this._importMapCommand = new DelegateCommand(this.ImportMapping);
    }

    private void ImportMapping()
    {
        // Import is handed the live collection, while Export below gets a copied list.
        this._excelBasedMediaMapImportExportservice.Import(this.MediaDescriptors, this._medias);
    }

    private void ExportMapping()
    {
        this._excelBasedMediaMapImportExportservice.Export(this.MediaDescriptors.ToList(), this._medias);
    }

    public void UpdateContext()
    {
        // Rebuilt from scratch on each call, so a descriptor that no longer matches leaves no
        // stale entry behind.
        this.DataImportContext.MediaMaps.Clear();

        foreach (var mediaDescriptor in this.MediaDescriptors.Where(Matches))
        {
            // A media must share the selected dimension and color and list the selected device
            // among its devices; the selected media type is not compared here. With no such media
            // the descriptor adds no entry.
            var media = this._medias.FirstOrDefault(e =>
                e.MediaDimension.Id == mediaDescriptor.SelectedMediaDimension?.Id &&
                e.Devices.Any(d => d.Id == mediaDescriptor.SelectedDevice?.Id) &&
                e.Color.Id == mediaDescriptor.SelectedMediaColor?.Id);

            if (media is null)
                continue;

            this.DataImportContext.MediaMaps.Add(new MediaMapEntry
            {
                Description = mediaDescriptor.Description,
                DeviceId = mediaDescriptor.SelectedDevice?.Id ?? -1,
                MediaId = media.Id
            });
        }
    }

    public void UpdateFromContext()
    {
        // Each row becomes a key made of its selection-column values joined by "|". If columns 1
        // and 4 hold "A4" and "Red", the key is "A4|Red". Distinct leaves one descriptor per key,
        // however many rows share it.
        var descriptions = this
            .DataImportContext
            .Rows
            .Where(FilterRow)
            .Select(e => string.Join("|", this.DataImportContext.ColumnIndexesForMediaSelection.Select(i => e.RowData[i])))
            .Distinct()
            .ToList();

        this.MediaDescriptors.Clear();

        // Clearing these raises the superior's change handler with null values, which
        // SelectMediaValues stops on at once. The descriptor list is also already empty at this
        // point.
        this.SuperiorDescriptor.SelectedDevice = null;
        this.SuperiorDescriptor.SelectedMediaType = null;
        this.SuperiorDescriptor.SelectedMediaDimension = null;
        this.SuperiorDescriptor.SelectedMediaColor = null;

        this.MediaDescriptors.AddRange(descriptions.Select(e => new ExcelMediaDescriptorViewModel(this._eventAggregator, e, this._medias)));

        // Saved maps are matched back by media id and description text; a map whose media or
        // description no longer exists is skipped.
        foreach (var mediaMap in this.DataImportContext.MediaMaps)
        {
            var media = this._medias.SingleOrDefault(e => e.Id == mediaMap.MediaId);

            if (media is null)
                continue;

            var mediaDescriptor = this.MediaDescriptors.SingleOrDefault(e => e.Description == mediaMap.Description);

            if (mediaDescriptor is null)
                continue;

            // Single throws unless each available list holds exactly one entry with the stored id,
            // so a saved map must agree with the current media data.
            mediaDescriptor.SelectedDevice =
                mediaDescriptor.AvailableDevices.Single(e => e.Id == mediaMap.DeviceId);
            mediaDescriptor.SelectedMediaType =
                mediaDescriptor.AvailableMediaTypes.Single(e => e.Id == media.MediaDimension.MediaType.Id);
            mediaDescriptor.SelectedMediaDimension =
                mediaDescriptor.AvailableMediaDimensions.Single(e => e.Id == media.MediaDimension.Id);
            mediaDescriptor.SelectedMediaColor =
                mediaDescriptor.AvailableMediaColors.Single(e => e.Id == media.Color.Id);
        }
    }

    public void Reset()
    {
        // Only the descriptor list is cleared; the superior descriptor and its selections stay as
        // they were.
        this.MediaDescriptors.Clear();
    }

    public override bool Validate()
    {
        // Returns true for an empty list, since All holds when there is nothing to check.
        return this.MediaDescriptors.All(Matches);
    }

    public void Initialize(IList<IMedia> medias)
    {
        // Copied with ToList, so later changes to the caller's list don't reach this step.
        this._medias = medias.ToList();

        // The old superior is unsubscribed so that, once replaced, it can no longer push
        // selections to the descriptors.
        if (this.SuperiorDescriptor is not null)
            this.SuperiorDescriptor.PropertyChanged -= SuperiorDescriptorOnPropertyChanged;

        this.SuperiorDescriptor = new ExcelMediaDescriptorViewModel(this._eventAggregator, string.Empty, this._medias);
        this.SuperiorDescriptor.PropertyChanged += SuperiorDescriptorOnPropertyChanged;
    }

    private void SelectMediaValues(
        Func<IExcelMediaDescriptorViewModel, ICollection<NamedValueWithId>> collectionSelector,
        NamedValueWithId? namedValueWithId,
        Action<IExcelMediaDescriptorViewModel, NamedValueWithId?> valueSetter)
    {
        foreach (var excelMediaDescriptorViewModel in this.MediaDescriptors)
        {
            // A null value means the superior selection was cleared; clearing does not spread, so
            // the descriptors keep their own selections.
            if (namedValueWithId is null)
                break;

            // Skips a descriptor whose available list lacks the value, so that descriptor keeps
            // its earlier selection.
            if (!collectionSelector(excelMediaDescriptorViewModel).Contains(namedValueWithId.Value))
                continue;

            valueSetter(excelMediaDescriptorViewModel, namedValueWithId);
        }
    }

    private void SuperiorDescriptorOnPropertyChanged(object? sender, PropertyChangedEventArgs e)
    {
        // Only the four selection properties are propagated; any other property change on the
        // superior is ignored.
        switch (e.PropertyName)
        {
            case nameof(this.SuperiorDescriptor.SelectedDevice):
                SelectMediaValues(vm => vm.AvailableDevices, this.SuperiorDescriptor.SelectedDevice, (vm, v) => vm.SelectedDevice = v);
                break;
            case nameof(this.SuperiorDescriptor.SelectedMediaType):
                SelectMediaValues(vm => vm.AvailableMediaTypes, this.SuperiorDescriptor.SelectedMediaType, (vm, v) => vm.SelectedMediaType = v);
                break;
            case nameof(this.SuperiorDescriptor.SelectedMediaDimension):
                SelectMediaValues(vm => vm.AvailableMediaDimensions, this.SuperiorDescriptor.SelectedMediaDimension, (vm, v) => vm.SelectedMediaDimension = v);
                break;
            case nameof(this.SuperiorDescriptor.SelectedMediaColor):
                SelectMediaValues(vm => vm.AvailableMediaColors, this.SuperiorDescriptor.SelectedMediaColor, (vm, v) => vm.SelectedMediaColor = v);
                break;
        }
    }

    public ObservableCollection<IExcelMediaDescriptorViewModel> MediaDescriptors => this._mediaDescriptors;

    /// <summary>
    /// The setter is private, so only Initialize replaces the superior, keeping the handler hookup
    /// in one place.
    /// </summary>
    public IExcelMediaDescriptorViewModel SuperiorDescriptor
    {
        get => _superiorDescriptor;
        private set => SetProperty(ref _superiorDescriptor, value);
    }

    public DelegateCommand ExportMapCommand => this._exportMapCommand;

    public DelegateCommand ImportMapCommand => this._importMapCommand;
}
