/*
 * Builds three kinds of ribbon groups for markers: template and layout, marker length, and margin
 * dimensions with cut option. The template group is not built here; it is taken from the elements
 * group factory and three large buttons are prepended to it. The length group pairs an auto/fixed
 * radio group with a numeric spinner, and both send changes through the length-and-margin service.
 * The two margin-and-cut methods create the same controls with the same defaults and differ only
 * in the commands they bind (one marker versus all markers) and in the group title. Each spinner
 * is given two lambdas that convert between its numeric value and a typed marker value.
 */
using Ralsalor.Business.MarkerComponents;
using Ralsalor.Business.Service;
using Ralsalor.Core;
using Ralsalor.Core.Factories;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.ViewModels;
using Ralsalor.Printing.GridReliant.Properties;
using Ralsalor.Printing.GridReliant.ViewModel;
using Prism.Events;
using Ralsalor.Core.Services;
using Telerik.Windows.Controls.RibbonView;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;

namespace Ralsalor.Printing.GridReliant.Factories
{
    public class TemplateLayoutCutGroupFactory :
        ITemplateLayoutCutGroupFactory
    {
        private readonly IMarkersElementsGroupFactory _elementsGroupFactory;
        private readonly ITemplateService _templateService;
        private readonly IEventAggregator _eventAggregator;
        private readonly IMarkerLengthAndMarginGroupService _markerLengthAndMarginGroupService;
        private readonly IMarkerFormattingGroupService _markerFormattingGroupService;
        private readonly ICellInsertService _cellInsertService;

        public TemplateLayoutCutGroupFactory(IMarkersElementsGroupFactory elementsGroupFactory,
            ITemplateService templateService, IEventAggregator eventAggregator,
            IMarkerLengthAndMarginGroupService markerLengthAndMarginGroupService,
            IMarkerFormattingGroupService markerFormattingGroupService, ICellInsertService cellInsertService)
        {
            _elementsGroupFactory = elementsGroupFactory;
            _templateService = templateService;
            _eventAggregator = eventAggregator;
            _markerLengthAndMarginGroupService = markerLengthAndMarginGroupService;
            _markerFormattingGroupService = markerFormattingGroupService;
            _cellInsertService = cellInsertService;
        }

        public RibbonGroupViewModel CreateTemplateAndLayoutGroup()
        {
            // The returned group already holds buttons from the elements factory; they stay in
            // place after the three buttons inserted below.
            var ribbonGroupViewModel = _elementsGroupFactory.CreateTemplateManagementGroup();

            var editLayout = CreateEditLayoutButton();
            var insertRow = CreateInsertRowButton();
            var insertColumn = CreateInsertColumnButton();

            // Each Insert at index 0 shifts the earlier ones right, so inserting column, then row,
            // then edit layout leaves the order edit layout, insert row, insert column, followed
            // by the original buttons; reordering these calls changes what the user sees.
            ribbonGroupViewModel.Buttons.Insert(0, insertColumn);
            ribbonGroupViewModel.Buttons.Insert(0, insertRow);
            ribbonGroupViewModel.Buttons.Insert(0, editLayout);

            return ribbonGroupViewModel;
        }

        private RibbonButtonViewModel CreateEditLayoutButton()
        {
            var toolTip = Resources.RibbonEditLayoutButton;
            const ButtonSize size = ButtonSize.Large;
            var image = Resources.ImgLayoutButton32;
            // The button only holds the service's command; opening the layout dialog is left
            // entirely to the template service.
            var command = _templateService.OpenLayoutEditDialogCommand;
            return new RibbonButtonViewModel(toolTip, size, image, command);
        }
            
        private RibbonButtonViewModel CreateInsertRowButton()
        {
            var toolTip = Resources.RibbonAddRowTooltip;
            const ButtonSize size = ButtonSize.Large;
            var image = Resources.ImgAddRow16;
            // The row and column buttons take their commands from the cell insert service, not
            // from the template service.
            var command = _cellInsertService.AddRowCommand;
            return new RibbonButtonViewModel(toolTip, size, image, command);
        }

        private RibbonButtonViewModel CreateInsertColumnButton()
        {
            var toolTip = Resources.RibbonAddColumnTooltip;
            const ButtonSize size = ButtonSize.Large;
            var image = Resources.ImgAddColumn16;
            var command = _cellInsertService.AddColumnCommand;
            return new RibbonButtonViewModel(toolTip, size, image, command);
        }

        public RibbonGroupViewModel CreateMarkerLengthGroup()
        {
            // Both radio items carry a LengthMode? value matching the group's type parameter, so
            // the group's selection is expressed in the same nullable type.
            var autoRadio = new RibbonRadioItemViewModel<LengthMode?>(Resources.RibbonLabelMarkerLengthAuto, LengthMode.Auto, Resources.ImgAutoFixedLength16, ButtonSize.Medium, Resources.ImgAutoSize16);
            var fixedRadio = new RibbonRadioItemViewModel<LengthMode?>(Resources.RibbonLabelMarkerLengthFixed, LengthMode.Fixed, Resources.ImgAutoFixedLength16, ButtonSize.Medium, Resources.ImgMarkerLength16);

            // Selecting a radio item routes the chosen mode to ChangeLengthMode; the event
            // aggregator is passed in alongside that command.
            var radioGroup = new RibbonRadioGroupViewModel<LengthMode?>(80, 0, _markerLengthAndMarginGroupService.ChangeLengthMode, _eventAggregator, autoRadio, fixedRadio);
            var label = new RibbonLabelWithIconViewModel(Resources.RibbonMarkerLength, Resources.ImgMarkerLength16);
            var markerLength = new NumericUpDownParameters(20, 2, 4000, 0.25);
            // The first lambda wraps the spinner value's Value into a MarkerLength for
            // ChangeMarkerLength; the second goes the other way, turning a DoubleValue into a
            // NumericUpDownValue for the spinner.
            var markerLengthUpDown = new RibbonNumericUpDownViewModel<MarkerLength>(_eventAggregator, markerLength, _markerLengthAndMarginGroupService.ChangeMarkerLength, v => new MarkerLength(v.Value), e => new Core.ViewModels.NumericUpDownValue(e.DoubleValue))
            {
                MinWidth = 80,
                IsInteger = false,
                SmallChange = 0.25,
                Unit = Resources.UnitMM
            };

            // The radio group comes first, then a row pairing the label with the spinner.
            var lengthSettingsGroup = new RibbonButtonWrapGroupViewModel(1, radioGroup, new RibbonButtonsRowViewModel(label, markerLengthUpDown));

            return new RibbonGroupViewModel(Resources.RibbonMarkerLengthGroupLabel, Resources.ImgMarkerLength16, lengthSettingsGroup);
        }

        /// <summary>
        /// Single-marker version: binds ChangeLeftRightMargin, ChangeTopBottomMargin and
        /// ChangeCutOption, and titles the group by joining two resource strings with a space.
        /// </summary>
        public RibbonGroupViewModel CreateSingleMarkerMarginDimensionsAndCutGroup()
        {
            var leftRightLabel = new RibbonLabelWithIconViewModel(Resources.RibbonMarginLeftRightAll, Resources.ImgMarginSides);
            var leftRightMargin = new NumericUpDownParameters(2, 0, 150, 0.25);
            // The left/right spinner converts its value into a LeftMargin, which is the type
            // handed to the left/right margin command.
            var leftRightMarginUpDown = new LeftRightMarginNumericUpDownViewModel(_eventAggregator, leftRightMargin, _markerLengthAndMarginGroupService.ChangeLeftRightMargin, v => new LeftMargin(v.Value), e => new Core.ViewModels.NumericUpDownValue(e.DoubleValue))
            {
                MinWidth = 80,
                IsInteger = false,
                SmallChange = 0.25,
                Unit = Resources.UnitMM
            };

            var topBottomLabel = new RibbonLabelWithIconViewModel(Resources.RibbonMarginTopBottomAll, Resources.ImgTopBottom);
            var topBottomMargin = new NumericUpDownParameters(0.5, 0, 150, 0.25);
            // The top/bottom spinner converts its value into a TopMargin in the same way.
            var topBottomMarginUpDown = new TopBottomMarginNumericUpDownViewModel(_eventAggregator,
                topBottomMargin, _markerLengthAndMarginGroupService.ChangeTopBottomMargin,
                v => new TopMargin(v.Value), e => new Core.ViewModels.NumericUpDownValue(e.DoubleValue))
            {
                MinWidth = 80,
                IsInteger = false,
                SmallChange = 0.25,
                Unit = Resources.UnitMM
            };
             
            var cutLabel = new RibbonLabelWithIconViewModel(Resources.RibbonCutLabel, Resources.ImgMarkerDelimitation);
            // The cut combo is given the command and the event aggregator in the order the combo's
            // constructor expects, command first.
            var cutOptions = new RibbonCutOptionComboViewModel(_markerFormattingGroupService.ChangeCutOption, _eventAggregator);

            // Labels and controls are listed in the same order in the two groups, so the nth label
            // belongs to the nth control; adding a control means adding its label at the same
            // position.
            var markerFormattingRow1 = new RibbonButtonGroupViewModel(leftRightLabel, topBottomLabel, cutLabel);
            var markerFormattingRow2 = new RibbonButtonGroupViewModel(leftRightMarginUpDown, topBottomMarginUpDown, cutOptions);

            return new RibbonGroupViewModel($"{Resources.RibbonMarkerDimensionsGroup} {Resources.RibbonCutGroupName}",
                Resources.ImgMarginSides, markerFormattingRow1, markerFormattingRow2);
        }

        /// <summary>
        /// All-markers version: the controls and defaults repeat the single-marker method, so
        /// changing a range, step or unit in one method needs the same change in the other to keep
        /// the two groups consistent.
        /// </summary>
        public RibbonGroupViewModel CreateAllMarkersMarginDimensionsAndCutGroup()
        {
            var leftRightLabel = new RibbonLabelWithIconViewModel(Resources.RibbonMarginLeftRightAll, Resources.ImgMarginSides);
            var leftRightMargin = new NumericUpDownParameters(2, 0, 150, 0.25);
            // Binds the all-markers left/right command, so a change applies to every marker rather
            // than to one.
            var leftRightMarginUpDown = new LeftRightMarginNumericUpDownViewModel(_eventAggregator, leftRightMargin, _markerLengthAndMarginGroupService.ChangeLeftRightMarginForAllMarkers, v => new LeftMargin(v.Value), e => new Core.ViewModels.NumericUpDownValue(e.DoubleValue))
            {
                MinWidth = 80,
                IsInteger = false,
                SmallChange = 0.25,
                Unit = Resources.UnitMM
            };

            var topBottomLabel = new RibbonLabelWithIconViewModel(Resources.RibbonMarginTopBottomAll, Resources.ImgTopBottom);
            var topBottomMargin = new NumericUpDownParameters(0.5, 0, 150, 0.25);
            var topBottomMarginUpDown = new TopBottomMarginNumericUpDownViewModel(_eventAggregator,
                topBottomMargin, _markerLengthAndMarginGroupService.ChangeTopBottomMarginForAllMarkers,
                v => new TopMargin(v.Value), e => new Core.ViewModels.NumericUpDownValue(e.DoubleValue))
            {
                MinWidth = 80,
                IsInteger = false,
                SmallChange = 0.25,
                Unit = Resources.UnitMM
            };

            var cutLabel = new RibbonLabelWithIconViewModel(Resources.RibbonCutLabel, Resources.ImgMarkerDelimitation);
            // The cut combo here uses the all-markers cut command; the rest of its setup matches
            // the single-marker group.
            var cutOptions = new RibbonCutOptionComboViewModel(_markerFormattingGroupService.ChangeCutForAllMarkersCommand, _eventAggregator);

            var markerFormattingRow1 = new RibbonButtonGroupViewModel(leftRightLabel, topBottomLabel, cutLabel);
            var markerFormattingRow2 = new RibbonButtonGroupViewModel(leftRightMarginUpDown, topBottomMarginUpDown, cutOptions);

            return new RibbonGroupViewModel(Resources.RibbonSetSettingsGroupName,
                Resources.ImgMarginSides, markerFormattingRow1, markerFormattingRow2);
        }
    }
}
