/*
 * Builds the view models for two ribbon groups that edit marker text. The font group pairs three
 * labels with combo boxes for height, width and spacing. The formatting group holds alignment and
 * orientation radio groups plus drop-down buttons for frame types and line-of-text actions. Each
 * combo, radio group and drop-down gets a method of one of the two injected services as its
 * command, along with the shared event aggregator. No group is cached, so each create call returns
 * a freshly built tree.
 */
namespace Ralsalor.Printing.TSeriesDevices.Factories
{
    using Ralsalor.Business.MarkerComponents;
    using Ralsalor.Business.Service;
    using Ralsalor.Core.MarkerComponents;
    using Ralsalor.Core.ViewModels;
    using Ralsalor.Printing.TSeriesDevices.Properties;
    using Ralsalor.Printing.TSeriesDevices.ViewModel.Ribbon;
    using Prism.Events;
    using System.Globalization;
    using System.Linq;
    using static Telerik.Windows.Controls.RibbonView.ButtonSize;
    using ViewResources = Ralsalor.Core.Properties.Resources;

    /// <summary>
    /// Implements <see cref="IMarkerFormatGroupFactory"/> for the Marker format group.
    /// </summary>
    public class MarkerFormatGroupFactory : IMarkerFormatGroupFactory
    {
        private readonly IMarkerFontGroupService _markerFontGroupService;
        private readonly IMarkerFormattingGroupService _markerFormattingGroupService;
        private readonly IEventAggregator _eventAggregator;
        /// <summary>
        /// Common width handed to every combo, radio group and drop-down group built by this
        /// factory.
        /// </summary>
        private const int FontMarkerGroupWidth = 80;
        /// <summary>
        /// Preset font heights offered by the height combo. Each preset is formatted through
        /// FormatTextSuffix in the current culture, so 1.3 shows as "1,3" plus the suffix under a
        /// comma-decimal culture.
        /// </summary>
        private readonly decimal[] _standardHeight = new[] { 1.3M, 2, 3, 6 };

        /// <summary>
        /// Labels for font widths, with one entry per key. The keys are the only widths the width
        /// combo offers. The resource strings are read when the factory is constructed, so a later
        /// culture change does not alter these labels.
        /// </summary>
        private readonly System.Collections.Generic.Dictionary<FontWidth, string> _fontWidthMap =
            new System.Collections.Generic.Dictionary<FontWidth, string>
            {
                { FontWidth.Standard, Resources.RibbonFontWidthStandard },
                { FontWidth.Narrow, Resources.RibbonFontWidthNarrow }
            };
        /// <summary>
        /// Labels for spacings, with three entries. The keys decide which spacings the spacing
        /// combo offers, and CreateFontSpacingComboBoxItem reads its labels from here.
        /// </summary>
        private readonly System.Collections.Generic.Dictionary<Spacing, string> _spacingMap =
            new System.Collections.Generic.Dictionary<Spacing, string>
            {
                { Spacing.Standard, Resources.RibbonSpacingStandard },
                { Spacing.Narrow, Resources.RibbonSpacingNarrow },
                { Spacing.Wide, Resources.RibbonSpacingWide }
            };

        /// <summary>
        /// Initializes a new instance of the <see cref="MarkerFormatGroupFactory" /> class
        /// </summary>
        /// <param name="markerFontGroupService">The marker font group service.</param>
        /// <param name="eventAggregator">The event aggregator.</param>
        /// <param name="markerFormattingGroupService">The ralsalor formatting group service.</param>
        public MarkerFormatGroupFactory(
            IMarkerFontGroupService markerFontGroupService,
            IEventAggregator eventAggregator,
            IMarkerFormattingGroupService markerFormattingGroupService)
        {
            // Dependencies are stored without null checks. The services are first dereferenced
            // when a create method binds their methods as commands.
            _markerFontGroupService = markerFontGroupService;
            _eventAggregator = eventAggregator;
            _markerFormattingGroupService = markerFormattingGroupService;
        }

        /// <inheritdoc/>
        public RibbonGroupViewModel CreateMarkerFontGroup()
        {
            // Creates one item per preset height and keeps its value as decimal? so it matches the
            // nullable type of the height combo.
            var fontHeight = this._standardHeight.Select(x => new RibbonComboBoxItemViewModel<decimal?>(string.Format(CultureInfo.CurrentCulture, ViewResources.FormatTextSuffix, x), x)).ToArray();
            // Width items come from the keys of the map, so adding a key here adds an entry to the
            // combo.
            var fontWidth = this._fontWidthMap.Keys.Select(this.CreateFontWidthComboBoxItem).ToArray();
            var fontSpacing = this._spacingMap.Keys.Select(this.CreateFontSpacingComboBoxItem).ToArray();

            var fontHeightLabel = new RibbonLabelWithIconViewModel(Resources.RibbonFontSizeLabel, ViewResources.ic_format_size);
            // ChangeFontSize is passed as the combo's command, together with the event aggregator
            // shared by all controls in this factory.
            var fontHeightCombo = new RibbonComboViewModel<decimal?>(FontMarkerGroupWidth, 1, this._markerFontGroupService.ChangeFontSize, this._eventAggregator, fontHeight);

            var fonWidthLabel = new RibbonLabelWithIconViewModel(Resources.RibbonFontWidthLabel, ViewResources.ic_format_width);
            // Uses the same construction as the height combo, but binds ChangeFontWidth and passes
            // 0 instead of 1.
            var fontWidhtCombo = new RibbonComboViewModel<FontWidth?>(FontMarkerGroupWidth, 0, this._markerFontGroupService.ChangeFontWidth, this._eventAggregator, fontWidth);

            var fontSpacingLabel = new RibbonLabelWithIconViewModel(Resources.RibbonFontSpacingLabel, ViewResources.ic_format_spacing);
            var fontSpacingCombo = new RibbonComboViewModel<Spacing?>(FontMarkerGroupWidth, 1, this._markerFontGroupService.ChangeFontSpacing, this._eventAggregator, fontSpacing);

            // The labels and the combos are split into two button groups. Both keep the order
            // height, width, spacing, so a label and its editor correspond by position.
            var buttonGroupFontHeightWithLabel = new RibbonButtonGroupViewModel(fontHeightLabel, fonWidthLabel, fontSpacingLabel);
            var buttonGroupFontHeightEditWithLabel = new RibbonButtonGroupViewModel(fontHeightCombo, fontWidhtCombo, fontSpacingCombo);

            // The group reuses the font-size icon from the height label as its own icon.
            return new RibbonGroupViewModel(Resources.RibbonFontGroupName, ViewResources.ic_format_size, new[] { buttonGroupFontHeightWithLabel, buttonGroupFontHeightEditWithLabel });
        }

        /// <inheritdoc/>
        public RibbonGroupViewModel CreateMarkerFormattingGroup()
        {
            // Horizontal alignment
            var alignmentLeft = new RibbonRadioItemViewModel<Alignment?>(Resources.RibbonAlignLeftButton, Alignment.Left, ViewResources.ic_format_align_left, Small, ViewResources.FormatTextAlignLeft);
            // The center items share the same icon resource and are told apart only by their text
            // and tooltip resources.
            var alignmentCenter = new RibbonRadioItemViewModel<Alignment?>(Resources.RibbonAlignCenterContentButton, Alignment.Center, ViewResources.ic_format_align_center, Small, ViewResources.HorizontallyCenterContent);
            var alignmentCenterLine = new RibbonRadioItemViewModel<Alignment?>(Resources.RibbonAlignCenterLinesButton, Alignment.CenterLine, ViewResources.ic_format_align_center, Small, ViewResources.HorizontallyAlignCenterLines);
            // Items are passed as left, center-line, center. This order differs from the order in
            // which they are declared above, and it is the order the radio group receives.
            var horizontalAlignmentGroup = new RibbonRadioGroupViewModel<Alignment?>(FontMarkerGroupWidth, 0, this._markerFormattingGroupService.ChangeAlignment, this._eventAggregator, alignmentLeft, alignmentCenterLine, alignmentCenter);

            // Orientation
            var orientationHorHor = new RibbonRadioItemViewModel<Orientation?>(Resources.RibbonOrientationHorHorButton, Orientation.HorHor, ViewResources.RotationHorizontal, Small, ViewResources.OrientationHorHor);
            var orientationVerVer = new RibbonRadioItemViewModel<Orientation?>(Resources.RibbonOrientationVerVerButton, Orientation.VerVer, ViewResources.RotationVertical, Small, ViewResources.OrientationVerVer);
            var orientationHorVer = new RibbonRadioItemViewModel<Orientation?>(Resources.RibbonOrientationHorVerButton, Orientation.HorVer, ViewResources.RotationHorizontal, Small, ViewResources.OrientationHorVer);
            // Orientation items are passed as HorHor, VerVer, HorVer, and the group binds
            // ChangeOrientation as its command.
            var orientationGroup = new RibbonRadioGroupViewModel<Orientation?>(FontMarkerGroupWidth, 0, this._markerFormattingGroupService.ChangeOrientation, this._eventAggregator, orientationHorHor, orientationVerVer, orientationHorVer);

            var horizontalVerticalWrapGroup = new RibbonButtonWrapGroupViewModel(10, horizontalAlignmentGroup, orientationGroup);

            // Frame types
            var framesButton = new RibbonDropDownButtonViewModel<GroupViewModel<FrameType?, MarkerFramesIcon>, FrameType?>(
                Resources.RibbonFrameDropDown, Large, ViewResources.ic_border_all, this._markerFormattingGroupService.ChangeFrameType,
                new GroupViewModel<FrameType?, MarkerFramesIcon>(
                    width: FontMarkerGroupWidth,
                    defaultSelectedIndex: 0,
                    command: this._markerFormattingGroupService.ChangeFrameType,
                    eventAggregator: this._eventAggregator,
                    FrameTypes()));

            // Change lines of texts
            var linesOfTextsButton = new RibbonDropDownButtonViewModel<GroupViewModel<LinesOfTextActions?, LinesOfTextIcon>, LinesOfTextActions?>(
                Resources.RibbonLinesOfTextDropDown, Large, ViewResources.ic_view_headline, this._markerFormattingGroupService.ManipulateLines,
                new GroupViewModel<LinesOfTextActions?, LinesOfTextIcon>(
                    width: FontMarkerGroupWidth,
                    defaultSelectedIndex: 0,
                    command: this._markerFormattingGroupService.ManipulateLines,
                    eventAggregator: this._eventAggregator,
                    LinesOfTextIcons()));

            // The lines-of-text button is placed before the frames button in this group.
            var framesAndDirectionsWrapGroup = new RibbonButtonGroupViewModel(4, linesOfTextsButton, framesButton);

            // The formatting group is made of the alignment/orientation wrap group followed by the
            // two drop-down buttons.
            return new RibbonGroupViewModel(Resources.RibbonMarkerFormattingGroup, ViewResources.ic_format_orientation, new RibbonButtonViewModel[] { horizontalVerticalWrapGroup, framesAndDirectionsWrapGroup });
        }

        /// <summary>
        /// Pairs each line-of-text action with its icon resource. The order of the returned array
        /// is the order the group receives, so defaultSelectedIndex 0 there refers to
        /// IncreaseLinesSpace.
        /// </summary>
        private static LinesOfTextIcon[] LinesOfTextIcons()
        {
            var increaseLinesSpace = new LinesOfTextIcon(LinesOfTextActions.IncreaseLinesSpace, ViewResources.FormatLinesSpace);
            var decreaseLinesSpace = new LinesOfTextIcon(LinesOfTextActions.DecreaseLinesSpace, ViewResources.FormatReduceLinesSpace);
            var reduceCharsSpace = new LinesOfTextIcon(LinesOfTextActions.ReduceCharsSpace, ViewResources.FormatReduceCharsSpace);
            var increaseCharsSpace = new LinesOfTextIcon(LinesOfTextActions.IncreaseCharsSpace, ViewResources.FormatCharsSpace);
            var removeLine = new LinesOfTextIcon(LinesOfTextActions.RemoveSelectedLine, ViewResources.ic_remove_line);
            var addLine = new LinesOfTextIcon(LinesOfTextActions.AddLine, ViewResources.ic_add_line);

            return new[] { increaseLinesSpace, decreaseLinesSpace, reduceCharsSpace, increaseCharsSpace, removeLine, addLine };
        }

        /// <summary>
        /// Pairs each frame type with an icon resource, and the returned array starts with
        /// FrameType.None. With defaultSelectedIndex 0 in the frames group, index 0 therefore
        /// refers to None, which uses the ic_size icon.
        /// </summary>
        private static MarkerFramesIcon[] FrameTypes()
        {
            var defaultFrameType = ViewResources.ic_size;
            var noFrame = new MarkerFramesIcon(value: FrameType.None, icon: defaultFrameType);
            var bottomAndTopFrame = new MarkerFramesIcon(value: FrameType.LowerAndUpperLineFrame, icon: ViewResources.ic_border_horizontal);
            var centeredHorizontalFrame = new MarkerFramesIcon(value: FrameType.VerticalCenteredFrame, icon: ViewResources.ic_border_vertical);
            var topAndBottomVerticalFrame = new MarkerFramesIcon(value: FrameType.HorizontalCenteredFrame, icon: ViewResources.ic_border_bottom);
            var bottomAndLeftFrame = new MarkerFramesIcon(value: FrameType.RightAndLeftLineFrame, icon: ViewResources.ic_border_clear);
            var bottomFrame = new MarkerFramesIcon(value: FrameType.SingleFrame, icon: ViewResources.ic_border_all);

            return new[] { noFrame, bottomAndTopFrame, centeredHorizontalFrame, topAndBottomVerticalFrame, bottomAndLeftFrame, bottomFrame };
        }

        /// <summary>
        /// Looks up the label by key in the width map. This method is only called with keys taken
        /// from that same map, so the indexer always finds an entry.
        /// </summary>
        private RibbonComboBoxItemViewModel<FontWidth?> CreateFontWidthComboBoxItem(FontWidth x)
            => new RibbonComboBoxItemViewModel<FontWidth?>(this._fontWidthMap[x], x);

        /// <summary>
        /// Works like CreateFontWidthComboBoxItem but reads from the spacing map, and it is
        /// likewise fed only keys of that map.
        /// </summary>
        private RibbonComboBoxItemViewModel<Spacing?> CreateFontSpacingComboBoxItem(Spacing x)
            => new RibbonComboBoxItemViewModel<Spacing?>(this._spacingMap[x], x);
    }
}
