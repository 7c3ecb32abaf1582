/*
 * Builds the font ribbon group for MK-series markers: combo boxes for font family, size and width,
 * toggles for bold, italic and underline, and a four-choice orientation radio group. Each control
 * receives a change callback from the font or formatting group service along with the shared event
 * aggregator, so edits in the ribbon are routed to those services. CreateMarkerFontGroup puts the
 * labels and combos into two rows, appends the wrap group built by CreateRibbonButtonWrapGroup,
 * and returns the finished group view model.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Microsoft.Practices.Prism.Events;
using Ralsalor.Business.Service;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.ViewModels;
using Ralsalor.Printing.MkSeriesDevices.DataImport;
using Ralsalor.Printing.MkSeriesDevices.Properties;

namespace Ralsalor.Printing.MkSeriesDevices.Factories
{
    public class MarkerFontGroupFactory : IMarkerFontGroupFactory
    {
        private readonly IMarkerFontGroupService _markerFontGroupService;
        private readonly IMarkerFormattingGroupService _markerFormattingGroupService;
        private readonly IEventAggregator _eventAggregator;

        public MarkerFontGroupFactory(IMarkerFontGroupService markerFontGroupService, IMarkerFormattingGroupService markerFormattingGroupService, IEventAggregator eventAggregator)
        {
            this._markerFontGroupService = markerFontGroupService;
            this._markerFormattingGroupService = markerFormattingGroupService;
            this._eventAggregator = eventAggregator;
        }

        /// <summary>
        /// Width passed to the three combo boxes and to the orientation radio group.
        /// </summary>
        private const int MaxWidth = 80;

        /// <summary>
        /// Maps each selectable font width to its display text; the resource strings are read once,
        /// when the factory instance is constructed.
        /// </summary>
        private readonly Dictionary<FontWidth, string> _fontWidthDictionary = new Dictionary<FontWidth, string>
        {
            { FontWidth.Standard, Resources.RibbonFontWidthStandard },
            { FontWidth.SemiNarrow, Resources.RibbonFontWidthSemiNarrow },
            { FontWidth.Narrow, Resources.RibbonFontWidthNarrow }
        };

        public RibbonGroupViewModel CreateMarkerFontGroup()
        {
            // Each installed font name serves as both the display text and the FontFamilyArg
            // parameter, and the items are ordered by that name.
            RibbonComboBoxItemViewModel<FontFamilyArg?>[] fontNames = FontSettings.GetFontNamesList()
                .Select(z => new RibbonComboBoxItemViewModel<FontFamilyArg?>(z, new FontFamilyArg(z)))
                .OrderBy(x => x.CommandParameter?.Name)
                .ToArray();
            // Each size is shown with an mm suffix formatted in the current culture, so 1.5
            // becomes "1.5 mm", or "1,5 mm" where the culture uses a decimal comma. The command
            // parameter stays the decimal value.
            RibbonComboBoxItemViewModel<decimal?>[] fontSizes = FontSettings.FontSizes
                .Select(z => new RibbonComboBoxItemViewModel<decimal?>(string.Format(CultureInfo.CurrentCulture, "{0} mm", z), z))
                .ToArray();
            // Width items take their display text from the dictionary value and their parameter
            // from the key.
            RibbonComboBoxItemViewModel<FontWidth?>[] fontWidths = _fontWidthDictionary
                .Select(z => new RibbonComboBoxItemViewModel<FontWidth?>(z.Value, z.Key))
                .ToArray();

            // These are icon-only labels with empty text. The first row holds the three labels and
            // the second row holds the three combos in the same order: font, size, width.
            RibbonLabelWithIconViewModel labelFont = new RibbonLabelWithIconViewModel(string.Empty, "/Ralsalor.Resources;component/Images/font_type_16.png");
            // The family combo calls ChangeFontFamily, while the size and width combos call the
            // line-by-line service methods.
            RibbonComboViewModel<FontFamilyArg?> comboBoxFontType = new RibbonComboViewModel<FontFamilyArg?>(MaxWidth, 1, _markerFontGroupService.ChangeFontFamily, _eventAggregator, fontNames);
            RibbonLabelWithIconViewModel labelSize = new RibbonLabelWithIconViewModel(string.Empty, "/Ralsalor.Resources;component/Images/font_size_16.png");
            DecimalRibbonComboViewModel comboBoxFontHeight = new DecimalRibbonComboViewModel(MaxWidth, 3, _markerFontGroupService.ChangeFontSizeLineByLine, _eventAggregator, fontSizes);
            RibbonLabelWithIconViewModel labelWidth = new RibbonLabelWithIconViewModel(string.Empty, "/Ralsalor.Resources;component/Images/font_width_16.png");
            RibbonComboViewModel<FontWidth?> comboBoxFontWidth = new RibbonComboViewModel<FontWidth?>(MaxWidth, 1, _markerFontGroupService.ChangeFontWidthLineByLine, _eventAggregator, fontWidths);

            RibbonButtonGroupViewModel firstRow = new RibbonButtonGroupViewModel(labelFont, labelSize, labelWidth);
            RibbonButtonGroupViewModel secondRow = new RibbonButtonGroupViewModel(comboBoxFontType, comboBoxFontHeight, comboBoxFontWidth);

            RibbonButtonWrapGroupViewModel orientationStyleGroup = CreateRibbonButtonWrapGroup();

            RibbonGroupViewModel settingsGroupViewModel = new RibbonGroupViewModel(Resources.RibbonFontGroupName, "/Ralsalor.Resources;component/Images/font_size_16.png",
                firstRow,
                secondRow,
                orientationStyleGroup);
            return settingsGroupViewModel;
        }

        private RibbonButtonWrapGroupViewModel CreateRibbonButtonWrapGroup()
        {
            // Each toggle converts its checked state into the enum passed to the service: true
            // gives Bold, Italic or Underline, and false gives Normal or NotUnderline. Setting
            // ShowText to false leaves only the icon.
            RibbonToggleViewModel<Bold?> buttonBold = new RibbonToggleViewModel<Bold?>(Telerik.Windows.Controls.RibbonView.ButtonSize.Small, "/Ralsalor.Resources;component/Images/bold_16.png", Resources.RibbonBold, _markerFontGroupService.ChangeBold, _eventAggregator, x => x ? Bold.Bold : Bold.Normal) { ShowText = false };
            RibbonToggleViewModel<Italic?> buttonItalic = new RibbonToggleViewModel<Italic?>(Telerik.Windows.Controls.RibbonView.ButtonSize.Small, "/Ralsalor.Resources;component/Images/italic_16.png", Resources.RibbonItalic, _markerFontGroupService.ChangeItalic, _eventAggregator, x => x ? Italic.Italic : Italic.Normal) { ShowText = false };
            RibbonToggleViewModel<Underline?> buttonUnderline = new RibbonToggleViewModel<Underline?>(Telerik.Windows.Controls.RibbonView.ButtonSize.Small, "/Ralsalor.Resources;component/Images/underline_16.png", Resources.RibbonUnderline, _markerFontGroupService.ChangeUnderline, _eventAggregator, x => x ? Underline.Underline : Underline.NotUnderline) { ShowText = false };
            RibbonButtonsRowViewModel buttonsRowViewModel = new RibbonButtonsRowViewModel(buttonBold, buttonItalic, buttonUnderline);

            // All four radio items share the group name "Orientation", and each carries the
            // Orientation value that the group hands to ChangeOrientationLineByLine.
            RibbonRadioItemViewModel<Orientation?> radioButtonVerticalHorizontal = new RibbonRadioItemViewModel<Orientation?>(Resources.RibbonOrientationVerticalButton, Orientation.VertHor, "Orientation", Telerik.Windows.Controls.RibbonView.ButtonSize.Small, "/Ralsalor.Resources;component/Images/orientationHorVer_16.png");
            RibbonRadioItemViewModel<Orientation?> radioButtonHorizontalHorizontal = new RibbonRadioItemViewModel<Orientation?>(Resources.RibbonOrientationHorizontalButton, Orientation.HorHor, "Orientation", Telerik.Windows.Controls.RibbonView.ButtonSize.Small, "/Ralsalor.Resources;component/Images/orientationHorHor_16.png");
            RibbonRadioItemViewModel<Orientation?> radioButtonHorizontalHorizontalMirrored = new RibbonRadioItemViewModel<Orientation?>(Resources.RibbonOrientationHorizontalMirroredButton, Orientation.HorHorMirrored, "Orientation", Telerik.Windows.Controls.RibbonView.ButtonSize.Small, "/Ralsalor.Resources;component/Images/orientationHorHorMirrored_16.png");
            RibbonRadioItemViewModel<Orientation?> radioButtonVerticalHorizontalMirrored = new RibbonRadioItemViewModel<Orientation?>(Resources.RibbonOrientationVerticalMirroredButton, Orientation.HorVerMirrored, "Orientation", Telerik.Windows.Controls.RibbonView.ButtonSize.Small, "/Ralsalor.Resources;component/Images/orientationHorVerMirrored_16.png");

            RibbonRadioGroupViewModel<Orientation?> orientationButtonsGroup = new RibbonRadioGroupViewModel<Orientation?>(MaxWidth, 0, _markerFormattingGroupService.ChangeOrientationLineByLine, _eventAggregator,
                radioButtonVerticalHorizontal,
                radioButtonHorizontalHorizontal,
                radioButtonHorizontalHorizontalMirrored,
                radioButtonVerticalHorizontalMirrored
                );
            // The toggle row and the orientation group are wrapped together and become the third
            // part of the font group.
            RibbonButtonWrapGroupViewModel orientationStyleGroup = new RibbonButtonWrapGroupViewModel(
                buttonsRowViewModel,
                orientationButtonsGroup);
            return orientationStyleGroup;
        }
    }
}
