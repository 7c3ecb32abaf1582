/*
 * Builds ribbon groups for marker templates: template management with an added layout-edit button,
 * marker length with a mode choice and numeric input, and margins plus cut option for either one
 * marker or all markers. Each control is wired to a service method and the shared event
 * aggregator. The factory only creates view models and leaves the changes to those services. The
 * two margin-and-cut builders match except for the service methods they call and the group title,
 * and both draw their cut choices from the same dictionary.
 */
using System.Collections.Generic;
using System.Linq;
using System.Printing;
using System.Windows;
using Microsoft.Practices.Prism.Events;
using Ralsalor.Core;
using Ralsalor.Business.MarkerComponents;
using Ralsalor.Business.Service;
using Ralsalor.Core.Factories;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.ViewModels;
using Ralsalor.Printing.MkSeriesDevices.Properties;
using Ralsalor.Printing.MkSeriesDevices.ViewModel;
using Telerik.Windows.Controls.RibbonView;
using LeftMargin = Ralsalor.Core.MarkerComponents.LeftMargin;
using TopMargin = Ralsalor.Core.MarkerComponents.TopMargin;

namespace Ralsalor.Printing.MkSeriesDevices.Factories
{
    public class TemplateLayoutCutGroupFactory : ITemplateLayoutCutGroupFactory
    {
        /// <summary>
        /// Maps each cut option to its display text. As a field initializer it reads the resource
        /// strings once per factory instance, at construction, so later resource lookups do not
        /// change these labels.
        /// </summary>
        private readonly Dictionary<CutOption, string> _cutDictionary = new Dictionary<CutOption, string>
        {
            { CutOption.None, Resources.RibbonCutOptionNone },
            { CutOption.SolidLine, Resources.RibbonCutOptionSolidLine },
            { CutOption.Cut,Resources.RibbonCutOptionCut } ,
            { CutOption.Perforate,Resources.RibbonCutOptionPerforate }
        };

        /// <summary>
        /// Supplies the template management group that CreateTemplateAndLayoutGroup extends.
        /// </summary>
        private readonly IMarkersElementsGroupFactory _elementsGroupFactory;
        private readonly ITemplateService _templateService;
        private readonly IEventAggregator _eventAggregator;
        private readonly IMarkerLengthAndMarginGroupService _markerLengthAndMarginGroupService;
        private readonly IMarkerFormattingGroupService _markerFormattingGroupService;

        public TemplateLayoutCutGroupFactory(IMarkersElementsGroupFactory elementsGroupFactory, ITemplateService templateService, 
            IEventAggregator eventAggregator, IMarkerLengthAndMarginGroupService markerLengthAndMarginGroupService,
            IMarkerFormattingGroupService markerFormattingGroupService)
        {
            _elementsGroupFactory = elementsGroupFactory;
            _templateService = templateService;
            _eventAggregator = eventAggregator;
            _markerLengthAndMarginGroupService = markerLengthAndMarginGroupService;
            _markerFormattingGroupService = markerFormattingGroupService;
        }

        /// <summary>
        /// Takes the group built by the elements factory and inserts the edit-layout button at
        /// index 0, so it comes before that group's own buttons. This mutates the Buttons
        /// collection of the returned group instead of building a new group.
        /// </summary>
        public RibbonGroupViewModel CreateTemplateAndLayoutGroup()
        {
            var templateGroupViewModel = _elementsGroupFactory.CreateTemplateManagementGroup();

            var buttonEditLayout = CreateMarkerEditLayoutButton();

            templateGroupViewModel.Buttons.Insert(0, buttonEditLayout);

            return templateGroupViewModel;
        }

        private RibbonButtonViewModel CreateMarkerEditLayoutButton()
        {
            // The button runs the template service's OpenLayoutEditDialogCommand directly; no
            // handling of its own is attached here.
            return new RibbonButtonViewModel(Resources.RibbonEditLayoutButton, ButtonSize.Large,
                "/Ralsalor.Resources;component/Images/markerTemplate_32.png", _templateService.OpenLayoutEditDialogCommand);
        }

        public RibbonGroupViewModel CreateMarkerLengthGroup()
        {
            // Both items share the key "LengthMode" and carry LengthMode.Auto or LengthMode.Fixed
            // as their value.
            var autoLengthMargin = new RibbonRadioItemViewModel<LengthMode?>(Resources.RibbonLabelMarkerLengthAuto, LengthMode.Auto,
                "LengthMode", ButtonSize.Medium,
                "/Ralsalor.Resources;component/Images/automatic_size_16.png");

            var fixedLengthMargin = new RibbonRadioItemViewModel<LengthMode?>(Resources.RibbonLabelMarkerLengthFixed, LengthMode.Fixed,
                "LengthMode", ButtonSize.Medium,
                "/Ralsalor.Resources;component/Images/fixed_size_16.png");

            // The width 80 matches MaxWidth in MarkerFormatGroupFactory but is written as a
            // literal here. The chosen mode goes to ChangeLengthMode.
            var lengthMode = new RibbonRadioGroupViewModel<LengthMode?>(80, 0, _markerLengthAndMarginGroupService.ChangeLengthMode, _eventAggregator, 
                autoLengthMargin, fixedLengthMargin);

            var labelRibbon = new RibbonLabelWithIconViewModel(Resources.RibbonMarkerLength, "/Ralsalor.Resources;component/Images/marker_length_16.png");
            // The fourth argument, 0.25, equals the SmallChange set on the control below.
            var markerLengthNumericUpDownParameters = new NumericUpDownParameters(20, 6, 4000, 0.25);

            // The first lambda wraps a Value in a MarkerLength for ChangeMarkerLength. The second
            // builds a NumericUpDownValue from a DoubleValue, giving a conversion in each
            // direction.
            var lengthNumericUpDown = new RibbonNumericUpDownViewModel<MarkerLength>(
                _eventAggregator,
                markerLengthNumericUpDownParameters,
                _markerLengthAndMarginGroupService.ChangeMarkerLength, x => new MarkerLength(x.Value), x => new NumericUpDownValue(x.DoubleValue) )
            {
                MinWidth = 80,
                IsInteger = false,
                SmallChange = 0.25,
                Unit = "mm"
            };

            // The wrap group holds the mode radio group, then a row made of the length label
            // followed by the numeric input.
            var labelNumericMarkerLength = new RibbonButtonWrapGroupViewModel(1, lengthMode,
                new RibbonButtonsRowViewModel(
                labelRibbon,
                lengthNumericUpDown));

            return new RibbonGroupViewModel(Resources.RibbonMarkerLengthGroupLabel, "/Ralsalor.Resources;component/Images/marker_length_16.png", 
                labelNumericMarkerLength);
        }

        /// <summary>
        /// Controls built here act through ChangeLeftRightMargin, ChangeTopBottomMargin and
        /// ChangeCutOption. CreateAllMarkersMarginDimensionsAndCutGroup builds the same controls
        /// wired to the all-markers methods.
        /// </summary>
        public RibbonGroupViewModel CreateSingleMarkerMarginDimensionsAndCutGroup()
        {
            var marginLeftRightLabelRibbon = new RibbonLabelWithIconViewModel(Resources.RibbonMarginLeftRightAll,
                 "/Ralsalor.Resources;component/Images/margin_normal_16.png");

            var marginLeftRightNumericUpDownParameters = new NumericUpDownParameters(2, 0, 
                150, 0.25);

            // Only a LeftMargin is built from the entered value, even though this control covers
            // left and right; the service method receives that single value.
            var marginNumericUpDown = new LeftRightMarginNumericUpDownViewModel(_eventAggregator, marginLeftRightNumericUpDownParameters,
                _markerLengthAndMarginGroupService.ChangeLeftRightMargin, x => new LeftMargin(x.Value),
                x => new NumericUpDownValue(x.DoubleValue))
            {
                MinWidth = 80,
                IsInteger = false,
                SmallChange = 0.25,
                Unit = "mm"
            };

            var marginTopBottomLabelRibbon = new RibbonLabelWithIconViewModel(Resources.RibbonMarginTopBottomAll,
                "/Ralsalor.Resources;component/Images/margin_topBottom_16.png");

            // Same range and step arguments as the left/right control, but with a first argument
            // of 0.5 instead of 2.
            var marginTopBottomNumericUpDownParameters = new NumericUpDownParameters(0.5, 0,
                150, 0.25);

            // Converts the entered value only into a TopMargin, mirroring how the left/right
            // control uses LeftMargin.
            var marginTopBottomNumericUpDown = new TopBottomMarginNumericUpDownViewModel(_eventAggregator, marginTopBottomNumericUpDownParameters,
                _markerLengthAndMarginGroupService.ChangeTopBottomMargin, x => new TopMargin(x.Value),
                x => new NumericUpDownValue(x.DoubleValue))
                {
                    MinWidth = 80,
                    IsInteger = false,
                    SmallChange = 0.25,
                    Unit = "mm"
                };

            // A new item array is built on every call, one item per dictionary entry, with the
            // resource text as label and the CutOption as value. Both margin groups therefore list
            // the same four options.
            var cutOptionsItems = _cutDictionary
                                    .Select(z => new RibbonComboBoxItemViewModel<CutOption?>(z.Value, z.Key))
                                    .ToArray();

            var cutLabelRibbon = new RibbonLabelWithIconViewModel(Resources.RibbonCutLabel,
                "/Ralsalor.Resources;component/Images/cut_16.png");

            // The cut choice goes to ChangeCutOption, the counterpart of
            // ChangeCutForAllMarkersCommand used by the all-markers group.
            var comboBoxCut = new RibbonComboViewModel<CutOption?>(100, 0,
                _markerFormattingGroupService.ChangeCutOption, _eventAggregator, cutOptionsItems);

            // Labels and controls form two parallel groups in the same order: left/right,
            // top/bottom, then cut. Reordering one without the other would pair a label with the
            // wrong control by position.
            var ribbonButtonGroupLabel = new RibbonButtonGroupViewModel(
                marginLeftRightLabelRibbon,
                marginTopBottomLabelRibbon, 
                cutLabelRibbon);

            var ribbonButtonGroupNumericUpDown = new RibbonButtonGroupViewModel(
                marginNumericUpDown,
                marginTopBottomNumericUpDown,
                comboBoxCut);

            // The title joins the dimensions and cut resource names with a slash.
            return new RibbonGroupViewModel(Resources.RibbonMarkerDimensionsGroup + "/" + Resources.RibbonCutGroupName,
                "/Ralsalor.Resources;component/Images/margin_normal_16.png",
                ribbonButtonGroupLabel, ribbonButtonGroupNumericUpDown);
        }

        /// <summary>
        /// Same construction as the single-marker group, except that margins go to the
        /// ForAllMarkers service methods, the cut choice goes to ChangeCutForAllMarkersCommand, and
        /// the title is RibbonSetSettingsGroupName.
        /// </summary>
        public RibbonGroupViewModel CreateAllMarkersMarginDimensionsAndCutGroup()
        {
            var marginLeftRightLabelRibbon = new RibbonLabelWithIconViewModel(Resources.RibbonMarginLeftRightAll,
                "/Ralsalor.Resources;component/Images/margin_normal_16.png");

            var marginLeftRightNumericUpDownParameters = new NumericUpDownParameters(2, 0,
                150, 0.25);

            // Uses the same parameters and settings as the single-marker control; only the service
            // method differs.
            var marginNumericUpDown = new LeftRightMarginNumericUpDownViewModel(_eventAggregator, marginLeftRightNumericUpDownParameters,
                _markerLengthAndMarginGroupService.ChangeLeftRightMarginForAllMarkers, x => new LeftMargin(x.Value),
                x => new NumericUpDownValue(x.DoubleValue))
            {
                MinWidth = 80,
                IsInteger = false,
                SmallChange = 0.25,
                Unit = "mm"
            };

            var marginTopBottomLabelRibbon = new RibbonLabelWithIconViewModel(Resources.RibbonMarginTopBottomAll,
                "/Ralsalor.Resources;component/Images/margin_topBottom_16.png");

            var marginTopBottomNumericUpDownParameters = new NumericUpDownParameters(0.5, 0,
                150, 0.25);

            var marginTopBottomNumericUpDown = new TopBottomMarginNumericUpDownViewModel(_eventAggregator, marginTopBottomNumericUpDownParameters,
                _markerLengthAndMarginGroupService.ChangeTopBottomMarginForAllMarkers, x => new TopMargin(x.Value),
                x => new NumericUpDownValue(x.DoubleValue))
            {
                MinWidth = 80,
                IsInteger = false,
                SmallChange = 0.25,
                Unit = "mm"
            };

            // Rebuilt from the dictionary, so this combo gets its own item view models instead of
            // sharing those of the single-marker group.
            var cutOptionsItems = _cutDictionary
                                    .Select(z => new RibbonComboBoxItemViewModel<CutOption?>(z.Value, z.Key))
                                    .ToArray();

            var cutLabelRibbon = new RibbonLabelWithIconViewModel(Resources.RibbonCutLabel,
                "/Ralsalor.Resources;component/Images/cut_16.png");

            var comboBoxCut = new RibbonComboViewModel<CutOption?>(100, 0,
                _markerFormattingGroupService.ChangeCutForAllMarkersCommand, _eventAggregator, cutOptionsItems);

            var ribbonButtonGroupLabel = new RibbonButtonGroupViewModel(
                marginLeftRightLabelRibbon,
                marginTopBottomLabelRibbon,
                cutLabelRibbon);

            var ribbonButtonGroupNumericUpDown = new RibbonButtonGroupViewModel(
                marginNumericUpDown,
                marginTopBottomNumericUpDown,
                comboBoxCut);

            // Unlike the single-marker group, the title is one resource string; the margin icon is
            // the same.
            return new RibbonGroupViewModel(Resources.RibbonSetSettingsGroupName, "/Ralsalor.Resources;component/Images/margin_normal_16.png", 
                ribbonButtonGroupLabel, ribbonButtonGroupNumericUpDown);
        }
    }
}
