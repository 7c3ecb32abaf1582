/*
 * Builds the ribbon's font group from three parts: a row of icon labels, a matching row of combo
 * boxes for font family, size and width, and a wrapped block with five style toggles and a
 * four-way orientation radio group. Each control is handed a method from one of three injected
 * services, together with the shared event aggregator. Family, size, width, bold, italic and
 * underline go to the font service. Superscript and subscript go to the text index service, and
 * orientation goes to the formatting service. Each CreateMarkerFontGroup call builds a new set of
 * view models.
 */
using Norbeza.Core.Components.Enums;
using Prism.Events;
using Ralsalor.Business.Service;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.ViewModels;
using Ralsalor.Printing.GridReliant.DataImport;
using Ralsalor.Printing.GridReliant.Properties;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using FontWidth = Norbeza.Core.Components.Enums.FontWidth;
using Bold = Norbeza.Core.Components.Enums.Bold;
using Italic = Norbeza.Core.Components.Enums.Italic;
using Orientation = Norbeza.Core.Components.Enums.Orientation;
using Underline = Norbeza.Core.Components.Enums.Underline;

namespace Ralsalor.Printing.GridReliant.Factories
{
    public class MarkerFontGroupFactory:IMarkerFontGroupFactory
    {
        private readonly IMarkerFontGroupService _markerFontGroupService;
        /// <summary>
        /// Needed only for the orientation radio group, which sits inside the font group but passes
        /// its value to the formatting service rather than the font service.
        /// </summary>
        private readonly IMarkerFormattingGroupService _markerFormattingGroupService;
        private readonly ITextIndexGroupService _textIndexGroupService;
        private readonly IEventAggregator _eventAggregator;
        /// <summary>
        /// Passed as the first argument to all three combos and to the orientation radio group; the
        /// format group factory uses the same value for its radio groups.
        /// </summary>
        const int margins = 80;

        /// <summary>
        /// The width combo's items come only from these three entries, so a width not listed here
        /// cannot be picked from the ribbon.
        /// </summary>
        private readonly Dictionary<FontWidth, string> _fontWidthNames = new Dictionary<FontWidth, string>()
        {
            { FontWidth.Standard, Resources.RibbonFontWidthStandard},
            { FontWidth.SemiNarrow, Resources.RibbonFontWidthSemiNarrow},
            { FontWidth.Narrow, Resources.RibbonFontWidthNarrow},
        };

        /// <summary>
        /// Only stores the services and the aggregator; no view model exists until
        /// CreateMarkerFontGroup is called.
        /// </summary>
        public MarkerFontGroupFactory(IMarkerFontGroupService markerFontGroupService, IMarkerFormattingGroupService markerFormattingGroupService, ITextIndexGroupService textIndexGroupService, IEventAggregator eventAggregator)
        {
            _markerFontGroupService = markerFontGroupService;
            _markerFormattingGroupService = markerFormattingGroupService;
            _eventAggregator = eventAggregator;
            _textIndexGroupService = textIndexGroupService;
        }

        public RibbonGroupViewModel CreateMarkerFontGroup()
        {
            // Each font name serves as both the shown text and the FontFamilyArg parameter, and
            // the list is sorted by the argument's name, so the combo is ordered by name whatever
            // order GetFontNamesList returns.
            var fontNamesDataSource = FontSettings.GetFontNamesList()
                .Select(i => new RibbonComboBoxItemViewModel<FontFamilyArg?>(i, new FontFamilyArg(i))).OrderBy(i => i.CommandParameter?.Name).ToArray();
            // Sizes keep the order of FontSettings.FontSizes; only their display text is computed,
            // through GetFontSizeName.
            var fontSizesDataSource = FontSettings.FontSizes
                .Select(i => new RibbonComboBoxItemViewModel<decimal?>(GetFontSizeName(i), i)).ToArray();
            var fontWidthsDataSource = _fontWidthNames
                .Select(i => new RibbonComboBoxItemViewModel<FontWidth?>(i.Value, i.Key)).ToArray();

            // The three labels carry only an icon and no text, so the combo at the same position
            // supplies the meaning.
            RibbonLabelWithIconViewModel fontFamilyLabelViewModel = new RibbonLabelWithIconViewModel(string.Empty, Resources.RibbonFontFamilyLabelIcon);
            // Each combo gets the service method to call and the aggregator; the data sources
            // built above are handed over as arrays.
            RibbonComboViewModel<FontFamilyArg?> fontFamilyViewModel = new RibbonComboViewModel<FontFamilyArg?>(margins, 1, _markerFontGroupService.ChangeFontFamily, _eventAggregator, fontNamesDataSource);
            RibbonLabelWithIconViewModel fontSizeLabelViewModel = new RibbonLabelWithIconViewModel(string.Empty, Resources.RibbonFontSizeLabel);
            DecimalRibbonComboViewModel fontSizeWithUnitViewModel = new DecimalRibbonComboViewModel(margins, 3, _markerFontGroupService.ChangeFontSizeLineByLine, _eventAggregator, fontSizesDataSource);
            RibbonLabelWithIconViewModel fontWidthLabelViewModel = new RibbonLabelWithIconViewModel(string.Empty, Resources.RibbonFontWidthLabelIcon);
            RibbonComboViewModel<FontWidth?> fontWidthViewModel = new RibbonComboViewModel<FontWidth?>(margins, 1, _markerFontGroupService.ChangeFontWidthLineByLine, _eventAggregator, fontWidthsDataSource);
            // The label container and the combo container both list family, size and width in that
            // order, so the label at each position belongs to the combo at the same position.
            // Reordering one container without the other pairs icons with the wrong combos.
            var fontFamilyLineByLineContainer = new RibbonButtonGroupViewModel(fontFamilyLabelViewModel, fontSizeLabelViewModel, fontWidthLabelViewModel);
            var fontSizeWithUnitContainer = new RibbonButtonGroupViewModel(fontFamilyViewModel, fontSizeWithUnitViewModel, fontWidthViewModel);
            var markerFontStyleContainer = GetMarkerFontGroup();

            // The group holds the label row first, then the combo row, then the style block.
            return new RibbonGroupViewModel(Resources.RibbonFontGroupName, Resources.RibbonFontGroupIcon, fontFamilyLineByLineContainer, fontSizeWithUnitContainer, markerFontStyleContainer);
        }

        private RibbonButtonWrapGroupViewModel GetMarkerFontGroup()
        {
            // Each toggle maps its on or off state to the On or Off member of its own enum before
            // handing it to the service method, with the text hidden so only the icon shows.
            RibbonToggleViewModel<Bold?> bold = new RibbonToggleViewModel<Bold?>(Telerik.Windows.Controls.RibbonView.ButtonSize.Small,
                Resources.RibbonBold, Resources.RibbonBoldButton, _markerFontGroupService.ChangeBold, _eventAggregator, isActive => isActive ? Bold.On : Bold.Off) { ShowText = false };
            RibbonToggleViewModel<Italic?> italic = new RibbonToggleViewModel<Italic?>(Telerik.Windows.Controls.RibbonView.ButtonSize.Small,
                Resources.RibbonItalic, Resources.RibbonItalicButton, _markerFontGroupService.ChangeItalic, _eventAggregator, isActive => isActive ? Italic.On : Italic.Off) { ShowText = false };
            RibbonToggleViewModel<Underline?> underline = new RibbonToggleViewModel<Underline?>(Telerik.Windows.Controls.RibbonView.ButtonSize.Small,
                Resources.RibbonUnderline, Resources.RibbonUnderlineButton, _markerFontGroupService.ChangeUnderline, _eventAggregator, isActive => isActive ? Underline.On : Underline.Off) { ShowText = false };
            // Superscript and subscript share the row with the font toggles but send their values
            // to the text index service instead of the font service.
            RibbonToggleViewModel<Superscript?> superscript = new RibbonToggleViewModel<Superscript?>(Telerik.Windows.Controls.RibbonView.ButtonSize.Small,
                Resources.RibbonSuperscript, Resources.RibbonSuperscriptButton, _textIndexGroupService.ChangeSuperscriptCommand, _eventAggregator, isActive => isActive ? Superscript.On : Superscript.Off) { ShowText = false };
            RibbonToggleViewModel<Subscript?> subscript = new RibbonToggleViewModel<Subscript?>(Telerik.Windows.Controls.RibbonView.ButtonSize.Small,
                Resources.RibbonSubscript, Resources.RibbonSubscriptButton, _textIndexGroupService.ChangeSubscriptCommand, _eventAggregator, isActive => isActive ? Subscript.On : Subscript.Off) { ShowText = false };
            // The row holds the five toggles in this argument order.
            var textTypeGroup = new RibbonButtonsRowViewModel(bold, italic, underline, superscript, subscript);

            // All four orientation options share the same tooltip title resource; only the icon,
            // the Orientation value and the tooltip text differ.
            var orientationOptions = new IRibbonRadioItemViewModel<Orientation?>[]
            {
                new RibbonRadioItemViewModel<Orientation?> (
                        Resources.RibbonOrientationVerticalButton,
                        Orientation.Vertical,
                        Resources.TopContainerToolTipTitle,
                        Telerik.Windows.Controls.RibbonView.ButtonSize.Small,
                        Resources.RibbonOrientationVerticalToolTip),
                new RibbonRadioItemViewModel<Orientation?> (
                        Resources.RibbonOrientationHorizontalButton,
                        Orientation.Horizontal,
                        Resources.TopContainerToolTipTitle,
                        Telerik.Windows.Controls.RibbonView.ButtonSize.Small,
                        Resources.RibbonOrientationHorizontalToolTip),
                new RibbonRadioItemViewModel<Orientation?> (
                        Resources.RibbonOrientationHorizontalMirroredButton,
                    Orientation.HorizontalMirrored,
                    Resources.TopContainerToolTipTitle,
                        Telerik.Windows.Controls.RibbonView.ButtonSize.Small,
                        Resources.RibbonOrientationHorizontalMirroredToolTip),
                new RibbonRadioItemViewModel<Orientation?> (
                        Resources.RibbonOrientationVerticalMirroredButton, 
                    Orientation.VerticalMirrored,
                    Resources.TopContainerToolTipTitle,
                        Telerik.Windows.Controls.RibbonView.ButtonSize.Small,
                        Resources.RibbonOrientationVerticalMirroredToolTip),
            };

            // The chosen Orientation value is handed to the formatting service's line-by-line
            // method, the reason this factory depends on that service.
            var orientationGroup = new RibbonRadioGroupViewModel<Orientation?>(margins, 0, _markerFormattingGroupService.ChangeOrientationLineByLine, _eventAggregator, orientationOptions);

            return new RibbonButtonWrapGroupViewModel(textTypeGroup, orientationGroup);
        }

        /// <summary>
        /// A null size and a size of 0 both return the default text, so 0m never shows as a number.
        /// Any other value, such as 10.5m, fills the resource template, formatted under the current
        /// culture, so a culture that uses a comma shows 10,5.
        /// </summary>
        private static string GetFontSizeName(decimal? value)
        {
            if (value == null || value == 0m)
                return Resources.RibbonFontSizeDefault;
            return String.Format(CultureInfo.CurrentCulture,
                Resources.RibbonFontSizeItemTemplate, value);
        }
    }
}
