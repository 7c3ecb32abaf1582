/*
 * Builds the ribbon groups of the "Marker" tab: marker length, margins, cutting settings and
 * marker set options. Each Create method makes its item view models (radio items, labels, numeric
 * up-downs, combo boxes, check boxes), arranges them in wrap or button groups, and wraps the
 * result in a RibbonGroupViewModel with a localized title and an icon. Every interactive control
 * gets the shared event aggregator and a callback on one of the two injected services, so a user
 * change in the ribbon reaches those services. The methods read only readonly fields set at
 * construction, so they can be called in any order and more than once.
 */
using Prism.Events;
using System.Collections.Generic;
using System.Linq;
using Ralsalor.Business;
using Ralsalor.Business.MarkerComponents;
using Ralsalor.Business.Service;
using Ralsalor.Core;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.ViewModels;
using Norbeza.Core.Components.Enums;
using Ralsalor.Printing.TSeriesDevices.Services;
using Telerik.Windows.Controls.RibbonView;
using Markers = Ralsalor.Printing.TSeriesDevices.Properties.Resources;
using FullCut = Norbeza.Core.Components.Enums.FullCut;
using MarkerSeparator = Norbeza.Core.Components.Enums.MarkerSeparator;
using MarginMode = Norbeza.Core.Components.Enums.MarginMode;

namespace Ralsalor.Printing.TSeriesDevices.Factories
{
    /// <summary>
    /// Class containing Marker settings elements on "Marker" tab.
    /// </summary>
    public class MarkersDimensionsGroupFactory : IMarkersDimensionsGroupFactory
    {
        /// <summary>
        /// Shared aggregator handed to every radio group, numeric up-down, combo and check box
        /// built here.
        /// </summary>
        private readonly IEventAggregator _eventAggregator;
        /// <summary>
        /// Receives the length mode, marker length, margin mode and left margin changes from the
        /// first two groups.
        /// </summary>
        private readonly IMarkerLengthAndMarginGroupService _markerLengthAndMarginGroupService;
        /// <summary>
        /// Receives the marker separator, full cut, centerline and underline changes from the cut
        /// and set-option groups.
        /// </summary>
        private readonly IMarkingDocumentSettingsGroupService _markingDocumentSettingsGroupService;

        /// <summary>
        /// Localized label for each full-cut option; CreateCutGroup makes one combo item per key,
        /// so an entry added here becomes a selectable option. The combo's default, AfterEachCopy,
        /// must stay a key.
        /// </summary>
        private readonly IDictionary<FullCut, string> _fullCutDictionary = new Dictionary<FullCut, string>
            {
                { FullCut.AfterEachCopy, Markers.RibbonFullCutAfterEachCopy },
                { FullCut.AfterWholePrintout, Markers.RibbonFullCutAfterWholePrintout },
            };

        /// <summary>
        /// Localized label for each separator option, turned into combo items the same way; HalfCut
        /// is the combo's default and must stay a key.
        /// </summary>
        private readonly IDictionary<MarkerSeparator, string> _markerSeparatorDictionary = new Dictionary<MarkerSeparator, string>
            {
                { MarkerSeparator.None, Markers.RibbonMarkerSeparatorNone },
                { MarkerSeparator.HalfCut, Markers.RibbonMarkerSeparatorHalfCut },
                { MarkerSeparator.Line, Markers.RibbonMarkerSeparatorLine },
                { MarkerSeparator.Dotted, Markers.RibbonMarkerSeparatorDotted },
            };

        /// <summary>
        /// Width given to both radio groups, the length mode pair and the margin mode pair.
        /// </summary>
        private const int RadioGroupWidth = 80;

        /// <summary>
        /// Creates instance of <see cref="MarkersDimensionsGroupFactory"/>.
        /// </summary>
        public MarkersDimensionsGroupFactory(IEventAggregator eventAggregator,
            IMarkerLengthAndMarginGroupService markerLengthAndMarginGroupService,
            IMarkingDocumentSettingsGroupService markingDocumentSettingsGroupService)
        {
            _eventAggregator = eventAggregator;
            _markerLengthAndMarginGroupService = markerLengthAndMarginGroupService;
            _markingDocumentSettingsGroupService = markingDocumentSettingsGroupService;
        }

        /// <summary>
        /// Creates groupe of buttons "Marker length".
        /// </summary>
        /// <returns>"Marker length" group.</returns>
        public RibbonGroupViewModel CreateMarkerLengthGroup()
        {
            // Radio item whose value, LengthMode.Auto, is what ChangeLengthMode receives when it
            // is chosen; the last image is the indicator tip.
            var markerLengthAutoButtonViewModel = new RibbonRadioItemViewModel<LengthMode?>(Markers.RibbonMarkerLengthAuto,
                LengthMode.Auto, 
                AssemblyResources.GetModuleImageUri(RibbonResourceNames.MarkerRadioAuto),
                ButtonSize.Medium,
                AssemblyResources.GetModuleImageUri(RibbonResourceNames.MarkerLengthIndicatorTip));

            var markerLengthFixedButtonViewModel = new RibbonRadioItemViewModel<LengthMode?>(Markers.RibbonMarkerLengthFixed,
                LengthMode.Fixed,
                AssemblyResources.GetModuleImageUri(RibbonResourceNames.MarkerRadioManual),
                ButtonSize.Medium,
                AssemblyResources.GetModuleImageUri(RibbonResourceNames.RibbonMarkerLengthFixed));

            var markerLengthButtonViewModel = new RibbonLabelWithIconViewModel(Markers.RibbonMarkerLength,
                AssemblyResources.GetModuleImageUri(RibbonResourceNames.MarkerLength));

            // Unlike the margin control below, the step 0.25 here also matches the SmallChange set
            // on the view model.
            var numericUpDownParameters = new NumericUpDownParameters(20, 2, 150, 0.25);

            // The first converter turns the control's value into a MarkerLength for
            // ChangeMarkerLength; the second turns a MarkerLength back through DoubleValue for
            // display. IsInteger false keeps fractional lengths, so one step from 20 gives 20.25
            // mm.
            var numericUpDownParametersViewModel = new RibbonNumericUpDownViewModel<MarkerLength>(_eventAggregator,
                numericUpDownParameters,
                _markerLengthAndMarginGroupService.ChangeMarkerLength,
                x => new MarkerLength(x.Value),
                x => new NumericUpDownValue(x.DoubleValue))
            {
                IsInteger = false,
                SmallChange = 0.25,
                Unit = Markers.Millimeters
            };

            // The wrap group holds the Auto/Fixed radio group and a row with the length label
            // followed by its numeric control.
            var markerLengthGroup = new RibbonButtonWrapGroupViewModel(1, new RibbonRadioGroupViewModel<LengthMode?>(RadioGroupWidth, 0,
                _markerLengthAndMarginGroupService.ChangeLengthMode, _eventAggregator, markerLengthAutoButtonViewModel, markerLengthFixedButtonViewModel),
            new RibbonButtonsRowViewModel(markerLengthButtonViewModel, numericUpDownParametersViewModel));

            // Group titled with the marker size resource; it reuses the marker length icon.
            return new RibbonGroupViewModel(Markers.RibbonMarkerSizeGroup, AssemblyResources.GetModuleImageUri(RibbonResourceNames.MarkerLength), markerLengthGroup);
        }


        /// <summary>
        /// Builds the margin group with the same layout as the length group: a mode radio group
        /// above a label and numeric row.
        /// </summary>
        public RibbonGroupViewModel CreateMarkerMarginSettingsGroup()
        {
            var marginModeNormalViewModel = new RibbonRadioItemViewModel<MarginMode?>(Markers.RibbonMarginsNormal,
                MarginMode.Normal,
                AssemblyResources.GetModuleImageUri(RibbonResourceNames.MarginNormal),
                ButtonSize.Medium,
                AssemblyResources.GetModuleImageUri(RibbonResourceNames.MarginNormalIndicatorTip));

            // Expanded mode reuses the MarginNormal image and differs from the normal item only in
            // label, value CustomExpanded and indicator tip.
            var marginExpandedViewModel = new RibbonRadioItemViewModel<MarginMode?>(Markers.RibbonMarginsExpanded,
                MarginMode.CustomExpanded,
                AssemblyResources.GetModuleImageUri(RibbonResourceNames.MarginNormal),
                ButtonSize.Medium,
                AssemblyResources.GetModuleImageUri(RibbonResourceNames.MarginExpandedIndicatorTip));

            var leftMarginButtonViewModel = new RibbonLabelWithIconViewModel(Markers.RibbonLeftMargin,
                AssemblyResources.GetModuleImageUri(RibbonResourceNames.LeftMargin));

            
            var numericUpDownParameters = new NumericUpDownParameters(5, 2, 5, 0.25);

            // Left margin is carried as int?, cast from the control's value before
            // ChangeLeftMargin gets it; IsInteger and SmallChange keep their defaults here, unlike
            // the length control.
            var numericUpDownParametersViewModel = new RibbonNumericUpDownViewModel<int?>(_eventAggregator,
                numericUpDownParameters,
                _markerLengthAndMarginGroupService.ChangeLeftMargin,
                x => (int?)x.Value,
                x => new NumericUpDownValue(x))
            {
                Unit = Markers.Millimeters
            };

            // Radio choices go to ChangeMarginMode while the numeric row reports to
            // ChangeLeftMargin, both on the length and margin service.
            var markerMarginGroup = new RibbonButtonWrapGroupViewModel(1,
                new RibbonRadioGroupViewModel<MarginMode?>(RadioGroupWidth, 0,
                    _markerLengthAndMarginGroupService.ChangeMarginMode,
                    _eventAggregator, 
                    marginModeNormalViewModel,
                    marginExpandedViewModel),
                new RibbonButtonsRowViewModel(leftMarginButtonViewModel, numericUpDownParametersViewModel));
            

            return new RibbonGroupViewModel(Markers.RibbonMarginSettingsGroup, 
                AssemblyResources.GetModuleImageUri(RibbonResourceNames.MarginSettings),
                markerMarginGroup);
        }
        

        /// <summary>
        /// Builds the cutting group: one column of labels and one column of combo boxes paired by
        /// position.
        /// </summary>
        public RibbonGroupViewModel CreateCutGroup()
        {
            // One combo item per separator key, with the label looked up by that key; items follow
            // the dictionary's enumeration order.
            var markerSeparatorComboBoxItems = _markerSeparatorDictionary.Keys.Select(x => new RibbonComboBoxItemViewModel<MarkerSeparator?>(_markerSeparatorDictionary[x], x)).ToArray();

            var fullCutComboBoxItems = _fullCutDictionary.Keys.Select(x => new RibbonComboBoxItemViewModel<FullCut?>(_fullCutDictionary[x], x)).ToArray();
            
            var cuttingSettingsButtonViewModel = new RibbonLabelWithIconViewModel(Markers.RibbonFullCutSetting,
                ButtonSize.Large,
                AssemblyResources.GetModuleImageUri(RibbonResourceNames.CuttingSettings));

            var markerSeparatorButtonViewModel = new RibbonLabelWithIconViewModel(Markers.RibbonMarkerSeparator,
                ButtonSize.Large,
                AssemblyResources.GetModuleImageUri(RibbonResourceNames.MarkerSeparator));

            // Combo 150 wide whose initial value is HalfCut passed as int?; selection changes go
            // to ChangeMarkerSeparator.
            var markerSeparatorComboViewModel = new RibbonComboViewModel<MarkerSeparator?>(150, (int?)MarkerSeparator.HalfCut,
                _markingDocumentSettingsGroupService.ChangeMarkerSeparator,
                _eventAggregator,
                markerSeparatorComboBoxItems);

            // Full cut combo, starting at AfterEachCopy, reporting to ChangeFullCut.
            var fullCutComboViewModel = new RibbonComboViewModel<FullCut?>(150, (int?)FullCut.AfterEachCopy, 
                _markingDocumentSettingsGroupService.ChangeFullCut,
                _eventAggregator, fullCutComboBoxItems);

            // Labels are added full cut first, then separator.
            var cuttingSettingsGroupListViewModel = new RibbonButtonGroupViewModel(cuttingSettingsButtonViewModel, markerSeparatorButtonViewModel);
            // Combos are added in the same order as the labels above, full cut then separator, so
            // each label sits beside its combo; reordering one group without the other mismatches
            // them.
            var markerSeparatorGroupListViewModel = new RibbonButtonGroupViewModel(fullCutComboViewModel, markerSeparatorComboViewModel);
            
            return new RibbonGroupViewModel(Markers.CuttingSettings,
                AssemblyResources.GetModuleImageUri(RibbonResourceNames.CuttingSettings),
                cuttingSettingsGroupListViewModel,
                markerSeparatorGroupListViewModel);
        }
        

        /// <summary>
        /// Builds two check boxes for the centerline and the 6/9 underline.
        /// </summary>
        public RibbonGroupViewModel CreateMarkerSetOptions()
        {
            // The converter maps checked to Centerline.Visible and unchecked to Hidden before
            // ChangeCenterline receives it.
            var centerlineViewModel = new RibbonCheckBoxViewModel<Centerline?>(Markers.CenterLineButtonLabel, _markingDocumentSettingsGroupService.ChangeCenterline, _eventAggregator, x => x ? Centerline.Visible : Centerline.Hidden);
            // Same mapping for the underline, reported to ChangeUnderline.
            var underlineViewModel = new RibbonCheckBoxViewModel<Underline6And9?>(Markers.UnderLineButtonLabel, _markingDocumentSettingsGroupService.ChangeUnderline, _eventAggregator, x => x ? Underline6And9.Visible : Underline6And9.Hidden);

            var markerSetOptionsGroup = new RibbonButtonGroupViewModel(centerlineViewModel, underlineViewModel);
            
            // Both check boxes sit in one button group under the set options title and icon.
            return new RibbonGroupViewModel(Markers.RibbonMarkerSetOptionsGroup, AssemblyResources.GetModuleImageUri(RibbonResourceNames.MarkerSetOptions), markerSetOptionsGroup);
        }
    }
}
