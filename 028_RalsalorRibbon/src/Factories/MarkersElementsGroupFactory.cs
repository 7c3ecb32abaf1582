/*
 * Builds the ribbon groups of the printer tabs from services that own the commands, so every group
 * built on the same services runs the same commands. Only the marker elements group depends on a
 * printer: its symbol sets come from the symbol box factory by printer id. The other groups come
 * out the same for any printer.
 */
using Prism.Events;
using Ralsalor.Business.MarkerComponents;
using Ralsalor.Business.Service;
using Ralsalor.Core;
using Ralsalor.Core.Factories;
using Ralsalor.Core.Services;
using Ralsalor.Core.ViewModels;
using Ralsalor.Ribbon.Properties;
using Ralsalor.Ribbon.ViewModels;
using Telerik.Windows.Controls.RibbonView;

namespace Ralsalor.Ribbon.Factories
{
    /// <summary>
    /// Groups the printer tabs share: adding markers (one, or a grid picked in the drop-down) and
    /// removing them, the document template, the marker elements (symbols and sequences) and the
    /// content inversion. Each call builds new view models on the shared commands.
    /// </summary>
    public class MarkersElementsGroupFactory : IMarkersElementsGroupFactory
    {
        private readonly IEventAggregator _eventAggregator;
        private readonly IAddRemoveMarkerService _addRemoveMarkerService;
        private readonly ITemplateService _templateService;
        private readonly IMarkerPartService _markerPartService;
        private readonly IMarkerContentInverseService _markerContentInverseService;
        private readonly ISymbolBoxFactory _symbolBoxFactory;

        public MarkersElementsGroupFactory(IEventAggregator eventAggregator, IAddRemoveMarkerService addRemoveMarkerService,
            ITemplateService templateService, IMarkerPartService markerPartService,
            IMarkerContentInverseService markerContentInverseService, ISymbolBoxFactory symbolBoxFactory)
        {
            _eventAggregator = eventAggregator;
            _addRemoveMarkerService = addRemoveMarkerService;
            _templateService = templateService;
            _markerPartService = markerPartService;
            _markerContentInverseService = markerContentInverseService;
            _symbolBoxFactory = symbolBoxFactory;
        }

        /// <summary>
        /// maxRows and maxCols reach only the grid selector; the plain add button and the remove
        /// button do not use them.
        /// </summary>
        public RibbonGroupViewModel CreateMarkerSetManagementGroup(int maxRows, int maxCols)
        {
            var gridSelector = new MarkerGridSelectorViewModel(_eventAggregator, maxCols, maxRows,
                _addRemoveMarkerService.CreateMarkerWithGridCommand);
            // The split button's main part runs CreateMarkerCommand, which adds one marker, and
            // its drop-down holds the selector, which was given CreateMarkerWithGridCommand for a
            // picked grid.
            var addMarker = new RibbonSplitButtonViewModel<MarkerGridSelectorViewModel>(Resources.RibbonAddMarkerButton,
                ButtonSize.Large, SymbolCode.AddPlain, _addRemoveMarkerService.CreateMarkerCommand, gridSelector);
            var removeMarker = new RibbonButtonViewModel(Resources.RibbonRemoveMarkerButton, ButtonSize.Large,
                SymbolCode.Delete, _addRemoveMarkerService.RemoveMarkerCommand);

            // The add button's image also marks the group.
            return new RibbonGroupViewModel(Resources.MarkersSet, SymbolCode.AddPlain, addMarker, removeMarker);
        }

        public RibbonGroupViewModel CreateTemplateManagementGroup()
        {
            // Both buttons share ApplyTemplateCommand and differ only in the ApplyTemplateMode
            // they pass: AsDocumentTemplate for the first and FromDocumentTemplate for the second.
            var asDefault = new ParameterizedRibbonButtonViewModel<ApplyTemplateMode?>(Resources.RibbonDocumentTemplateAsDefault,
                ButtonSize.Large, SymbolCode.TemplateAsDefault, ApplyTemplateMode.AsDocumentTemplate, _templateService.ApplyTemplateCommand);
            var fromDefault = new ParameterizedRibbonButtonViewModel<ApplyTemplateMode?>(Resources.RibbonDocumentTemplateFromDefault,
                ButtonSize.Large, SymbolCode.TemplateFromDefault, ApplyTemplateMode.FromDocumentTemplate, _templateService.ApplyTemplateCommand);

            return new RibbonGroupViewModel(Resources.RibbonDocumentTemplateGroup, SymbolCode.Template, asDefault, fromDefault);
        }

        /// <summary>
        /// The symbols are the printer's own sets; they and the sequence dialog act on the focused
        /// component of the printer's document.
        /// </summary>
        public RibbonGroupViewModel CreateMarkerElementsGroupFor(int printerId)
        {
            // SymbolBoxFactory.CreateSymbolBox calls First on its factories and on the sets, so a
            // printer id that no factory supports, or a factory with no sets, throws
            // InvalidOperationException here.
            var symbolBox = _symbolBoxFactory.CreateSymbolBox(printerId, _markerPartService.AddSymbol);
            // AddSymbol goes both to the symbol box and to the drop-down button, so the two hold
            // the same command.
            var symbols = new RibbonDropDownButtonViewModel<SymbolBoxViewModel<char?, SymbolIcon, SymbolCollection>, char?>(
                Resources.RibbonSymbolsDropDown, ButtonSize.Large, SymbolCode.Symbols, _markerPartService.AddSymbol, symbolBox);
            var sequence = new RibbonButtonViewModel(Resources.RibbonSequenceDropDown, ButtonSize.Large, SymbolCode.Sequence,
                _markerPartService.AdvancedSequenceCommand);

            return new RibbonGroupViewModel(Resources.RibbonMarkerElementsGroup, SymbolCode.Symbols, symbols, sequence);
        }

        public RibbonGroupViewModel CreateContentInversionGroup()
        {
            // Both commands come from the content inversion service; the apply button is large and
            // its image also marks the group, while the settings button is medium.
            var inverse = new RibbonButtonViewModel(Resources.RibbonInversionApply, ButtonSize.Large, SymbolCode.Inversion,
                _markerContentInverseService.InverseCommand);
            var settings = new RibbonButtonViewModel(Resources.RibbonInversionSettings, ButtonSize.Medium, SymbolCode.InversionSettings,
                _markerContentInverseService.ShowSettingsDialogCommand);

            return new RibbonGroupViewModel(Resources.RibbonInversionGroupName, SymbolCode.Inversion, inverse, settings);
        }
    }
}
