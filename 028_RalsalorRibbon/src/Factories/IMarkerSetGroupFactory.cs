/*
 * Builds ribbon group view models for two groups: marker set setup and marker search. Each button
 * and combo box in these groups is bound to a command exposed by an injected service. The
 * constructor only stores its dependencies. Each Create call builds new view model instances, so
 * two calls return separate groups that do not share controls.
 */
using Ralsalor.Business.Service;
using Ralsalor.Core;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.Services;
using Ralsalor.Core.ViewModels;
using Ralsalor.Domain.Interfaces.AppSettings;
using Ralsalor.Ribbon.Factories;
using Ralsalor.Ribbon.Properties;
using Ralsalor.Ribbon.ViewModels;
using Ralsalor.Ribbon.ViewModels.MediaSelector;
using Prism.Events;
using System;
using Telerik.Windows.Controls.RibbonView;

namespace Ralsalor.Ribbon.Factories
{
    internal interface IMarkerSetGroupFactory
    {
        /// <summary>
        /// Returns a group with add, remove and duplicate buttons followed by media, device,
        /// orientation and rendering option selectors.
        /// </summary>
        RibbonGroupViewModel CreateMarkerSetGroup();
        /// <summary>
        /// Returns a group that holds a single search button.
        /// </summary>
        RibbonGroupViewModel CreateSearchGroup();
    }
}

internal class MarkerSetGroupFactory : IMarkerSetGroupFactory
{
    private readonly ICreateDocumentService _createDocumentService;
    private readonly IEventAggregator _eventAggregator;
    private readonly IChangeMediaOrPrinterCommandService _changeMediaOrPrinterCommandService;
    private readonly IMediaRepository _mediaRepository;
    private readonly IMarkerSearchService _markerSearchService;
    private readonly IChangeDocumentSettingsService _changeDocumentSettingsService;
    /// <summary>
    /// Passed unchanged to the media selector navigator and never called by this class.
    /// </summary>
    private readonly Func<IRibbonMediaTypeSelectorViewModel> _mediaTypeSelectorFactory;

    public MarkerSetGroupFactory(ICreateDocumentService createDocumentService, IEventAggregator eventAggregator,
        IChangeMediaOrPrinterCommandService changeMediaOrPrinterCommandService, IMediaRepository mediaRepository,
        IMarkerSearchService markerSearchService,
        IChangeDocumentSettingsService changeDocumentSettingsService,
        Func<IRibbonMediaTypeSelectorViewModel> mediaTypeSelectorFactory)
    {
        _createDocumentService = createDocumentService;
        _eventAggregator = eventAggregator;
        _changeMediaOrPrinterCommandService = changeMediaOrPrinterCommandService;
        _mediaRepository = mediaRepository;
        _markerSearchService = markerSearchService;
        _changeDocumentSettingsService = changeDocumentSettingsService;
        _mediaTypeSelectorFactory = mediaTypeSelectorFactory;
    }

    public RibbonGroupViewModel CreateMarkerSetGroup()
    {
        // The add button does not create a document directly; it is bound to the service's command
        // that opens the backstage.
        var ribbonButtonAddMarker = new RibbonButtonViewModel(Resources.MainTabAddSet,
            ButtonSize.Large,SymbolCode.AddPlain,_createDocumentService.OpenBackstageCommand);
        var ribbonButtonRemoveMarker = new RibbonButtonViewModel(Resources.MainTabRemoveSet,
            ButtonSize.Large, SymbolCode.Delete, _createDocumentService.RemoveDocumentCommand);
        var ribbonButtonCopyMarker =
            new RibbonButtonViewModel(Resources.MainTabDuplicateSet, ButtonSize.Large, SymbolCode.Copy, _createDocumentService.DuplicateDocumentCommand);

        // The navigator receives the event aggregator, the media repository and the selector
        // factory, and nothing else from this class.
        var ribbonMediaSelector = new RibbonMediaSelectorNavigatorViewModel(_eventAggregator,_mediaRepository, _mediaTypeSelectorFactory);
        var ribbonDevicesCombo =  new RibbonDevicesComboViewModel(_changeMediaOrPrinterCommandService.ChangePrinterCommand, _eventAggregator);
        // Both the orientation and the rendering option combos start with empty item arrays,
        // because this factory supplies no items.
        var ribbonMarkerOrientationCombo = new RibbonMarkerOrientationComboViewModel( _changeDocumentSettingsService.ChangeOrientationCommand,_eventAggregator, Array.Empty<RibbonComboBoxItemViewModel<MarkerOrientation?>>());
        var ribbonRenderingOptionCombo = new RibbonRenderingOptionComboViewModel(_changeDocumentSettingsService.ChangeRenderingOptionCommand, _eventAggregator, Array.Empty<RibbonComboBoxItemViewModel<RenderingOption?>>());

        // Controls are passed in the order shown, with the three buttons before the four
        // selectors.
        return new RibbonGroupViewModel(Resources.MainTabMarkerSetConfGroup,
            SymbolCode.AddPlain,
            ribbonButtonAddMarker, ribbonButtonRemoveMarker, ribbonButtonCopyMarker,
            ribbonMediaSelector, ribbonDevicesCombo, ribbonMarkerOrientationCombo, ribbonRenderingOptionCombo);
    }

    public RibbonGroupViewModel CreateSearchGroup()
    {
        var ribbonButtonSearchCommand
            = new RibbonButtonViewModel(Resources.MainTabSearchSet,
                ButtonSize.Large, SymbolCode.Search, _markerSearchService.OpenSearchControlCommand);

        // This group's label and symbol are separate from the ones used by the marker set group.
        return new RibbonGroupViewModel(Resources.MainTabSearchSetConfGroup,
            SymbolCode.Search,
            ribbonButtonSearchCommand);
    }
}
