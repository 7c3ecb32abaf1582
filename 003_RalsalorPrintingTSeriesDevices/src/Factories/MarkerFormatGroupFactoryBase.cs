/*
 * Builds two ribbon groups for marker editing: a font group with size, width and spacing combos,
 * and a formatting group with alignment and orientation radio groups plus drop-downs for frame
 * types and line-of-text actions. Each control gets its items, the shared event aggregator and a
 * delegate taken from one of the two injected services, such as ChangeFontSize or ManipulateLines.
 * Font sizes come from the abstract FontSizeLabels, so each subclass sets its own size list. Width
 * and spacing options come from the keys of the two label dictionaries. Frame types and line
 * actions come from fixed arrays built by static helpers.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Norbeza.Core.Components.Enums;
using Norbeza.Core.Components.Extensions;
using Prism.Events;
using Ralsalor.Business.MarkerComponents;
using Ralsalor.Business.Service;
using Ralsalor.Core;
using Ralsalor.Core.ViewModels;
using Ralsalor.Printing.TSeriesDevices.ViewModel.Ribbon;

namespace Ralsalor.Printing.TSeriesDevices.Factories
{
    /// <summary>
    /// Abstract only because of FontSizeLabels; both Create methods are public and shared by every
    /// subclass, and each call builds a new set of view models.
    /// </summary>
    public abstract class MarkerFormatGroupFactoryBase
    {
        private readonly IMarkerFontGroupService _markerFontGroupService;
        private readonly IMarkerFormattingGroupService _markerFormattingGroupService;
        private readonly IEventAggregator _eventAggregator;
        /// <summary>
        /// Passed as the first argument to the font combos, the frame and line-action groups; the
        /// alignment and orientation radio groups pass their own literal 80, so changing this
        /// constant does not change them.
        /// </summary>
        private const int ControlWidth = 80;
        /// <summary>
        /// Each value becomes one combo item whose label is the value formatted in the current
        /// culture, for example 2.5 shows as "2,5" where the decimal separator is a comma; an empty
        /// array gives a size combo with no items.
        /// </summary>
        protected abstract decimal[] FontSizeLabels { get; }

        /// <summary>
        /// Its keys decide which width options the font group offers (Standard and Narrow), and
        /// CreateFontWidth reads the label from here, so adding a FontWidth value to the ribbon
        /// means adding an entry with its resource string.
        /// </summary>
        private readonly Dictionary<FontWidth, string> _fontWidthsLabelsDictionary = new Dictionary<FontWidth, string>
                                                                                         {
                                                                                             {FontWidth.Standard, 
                                                                                             Properties.Resources
                                                                                             .RibbonFontWidthStandard
                                                                                             },
                                                                                             {FontWidth.Narrow,
                                                                                             Properties.Resources
                                                                                             .RibbonFontWidthNarrow}
                                                                                         };

        /// <summary>
        /// Same role for spacing: the keys Standard, Narrow and Wide become the spacing combo
        /// items, and CreateFontSpacing takes each label from this table.
        /// </summary>
        private readonly Dictionary<Spacing, string> _fontSpacingLabelsDictionary = new Dictionary<Spacing, string>
                                                                                        {
                                                                                            {Spacing.Standard, 
                                                                                            Properties.Resources
                                                                                            .RibbonSpacingStandard
                                                                                            },
                                                                                            {Spacing.Narrow, 
                                                                                            Properties.Resources
                                                                                            .RibbonSpacingNarrow },
                                                                                            {Spacing.Wide,
                                                                                            Properties.Resources
                                                                                            .RibbonSpacingWide}
                                                                                        };
        /// <summary>
        /// The services are stored and their methods are handed out later as delegates by the
        /// Create methods; nothing is called on them here.
        /// </summary>
        protected MarkerFormatGroupFactoryBase(IMarkerFontGroupService markerFontGroupService,
                              IEventAggregator eventAggregator,
                              IMarkerFormattingGroupService markerFormattingGroupService)
        {
            _markerFontGroupService = markerFontGroupService;
            _eventAggregator = eventAggregator;
            _markerFormattingGroupService = markerFormattingGroupService;
        }

        /// <summary>
        /// Builds the font group as two parallel button groups: the left holds the icon labels, the
        /// right the matching combos, both in the order size, width, spacing.
        /// </summary>
        public RibbonGroupViewModel CreateMarkerFontGroup()
        {
            // The nullable item type matches the RibbonComboViewModel<decimal?> built below; each
            // item carries the formatted text and the raw decimal as its value.
            var sizes = FontSizeLabels.Select(x => new RibbonComboBoxItemViewModel<decimal?>(string.Format(CultureInfo.CurrentCulture, "{0}", x), x)).ToArray();
            // CreateFontWidth and CreateFontSpacing look labels up in the same dictionary whose
            // keys are enumerated here, so each lookup finds its key.
            var fontWidths = _fontWidthsLabelsDictionary.Keys.Select(CreateFontWidth).ToArray();
            var spacing = _fontSpacingLabelsDictionary.Keys.Select(CreateFontSpacing).ToArray();

            var markerFontSizeViewModel = new RibbonLabelWithIconViewModel(Properties.Resources.RibbonFontSizeLabel,
                           IconStoreExtensions.LoadIcon(IconStoreIcons.RibbonFontSize));
            // Size and spacing pass 1 as the second argument while width passes 0; keep these
            // values if the combos are rebuilt.
            var textSize = new RibbonComboViewModel<decimal?>(ControlWidth, 1, _markerFontGroupService.ChangeFontSize, this._eventAggregator, sizes);
            var markerFontWidthViewModel = new RibbonLabelWithIconViewModel(Properties.Resources.RibbonFontWidthLabel,
                              IconStoreExtensions.LoadIcon(IconStoreIcons.RibbonFontWidth));
            var textWidth = new RibbonComboViewModel<FontWidth?>(ControlWidth, 0, _markerFontGroupService.ChangeFontWidth, this._eventAggregator, fontWidths);
            var markerFontSpacingViewModel = new RibbonLabelWithIconViewModel(Properties.Resources.RibbonFontSpacingLabel,
                             IconStoreExtensions.LoadIcon(IconStoreIcons.RibbonFontSpacing));
            var textSpacing = new RibbonComboViewModel<Spacing?>(ControlWidth, 1, _markerFontGroupService.ChangeFontSpacing, this._eventAggregator, spacing);
            // Labels and combos sit in separate groups, so when adding or reordering an option,
            // change both arrays in the same way to keep each label beside its combo.
            var leftButtonGroup =
               new RibbonButtonGroupViewModel(new RibbonButtonViewModel[]
                                                  {
                                                      markerFontSizeViewModel,
                                                      markerFontWidthViewModel,
                                                      markerFontSpacingViewModel
                                                  });
            var rightButtonGroup =
                new RibbonButtonGroupViewModel(new RibbonButtonViewModel[]
                                                   {
                                                       textSize,
                                                       textWidth,
                                                       textSpacing
                                                   });
            // The font-size icon serves both as the size label icon and as the icon of the whole
            // group.
            return new RibbonGroupViewModel(Properties.Resources.RibbonFontGroupName, IconStoreExtensions.LoadIcon(IconStoreIcons.RibbonFontSize), 
                new RibbonButtonViewModel[] {leftButtonGroup, rightButtonGroup});
        }

        /// <summary>
        /// Builds the formatting group: a wrap group with the alignment and orientation radio
        /// groups, and a right-hand group with the line-action and frame drop-downs.
        /// </summary>
        public RibbonGroupViewModel CreateMarkerFormattingGroup()
        {
            // All three alignment items share the RibbonAlignmentLeft large icon and Small button
            // size; only the text, the Alignment value and the small icon tell them apart.
            var leftAlignRadioItem = new RibbonRadioItemViewModel<Alignment?>(Properties.Resources.RibbonAlignLeftButton, Alignment.Left, IconStoreExtensions.LoadIcon(IconStoreIcons.RibbonAlignmentLeft),
                            Telerik.Windows.Controls.RibbonView.ButtonSize.Small, IconStoreExtensions.LoadIcon(IconStoreIcons.EditRibbonLeft16Ico));
            var centerAlignRadioItem = new RibbonRadioItemViewModel<Alignment?>(Properties.Resources.RibbonAlignCenterContentButton, Alignment.CenterContent,
                            IconStoreExtensions.LoadIcon(IconStoreIcons.RibbonAlignmentLeft),
                            Telerik.Windows.Controls.RibbonView.ButtonSize.Small, IconStoreExtensions.LoadIcon(IconStoreIcons.EditRibbonCenter16Ico));
            var centerLinesRadioItem = new RibbonRadioItemViewModel<Alignment?>(Properties.Resources.RibbonAlignCenterLinesButton,
                               Alignment.CenterLines, IconStoreExtensions.LoadIcon(IconStoreIcons.RibbonAlignmentLeft),
                                Telerik.Windows.Controls.RibbonView.ButtonSize.Small, IconStoreExtensions.LoadIcon(IconStoreIcons.EditRibbonCenterLines16));
            // Same pattern for orientation: a shared RibbonOrientation large icon, with a distinct
            // small icon per Orientation value.
            var orientationHorHorRadioItem = new RibbonRadioItemViewModel<Orientation?>(Properties.Resources.RibbonOrientationHorHorButton,
                                  Orientation.Hor_Hor, IconStoreExtensions.LoadIcon(IconStoreIcons.RibbonOrientation),
                                   Telerik.Windows.Controls.RibbonView.ButtonSize.Small, IconStoreExtensions.LoadIcon(IconStoreIcons.ArrangeHorizontal16));
            var orientationVerVerRadioItem = new RibbonRadioItemViewModel<Orientation?>(Properties.Resources.RibbonOrientationVerVerButton,
                                  Orientation.Ver_Ver, IconStoreExtensions.LoadIcon(IconStoreIcons.RibbonOrientation),
                                   Telerik.Windows.Controls.RibbonView.ButtonSize.Small, IconStoreExtensions.LoadIcon(IconStoreIcons.ArrangeVertical16));
            var orientationHorVerRadioItem = new RibbonRadioItemViewModel<Orientation?>(Properties.Resources.RibbonOrientationHorVerButton,
                                 Orientation.Hor_Ver, IconStoreExtensions.LoadIcon(IconStoreIcons.RibbonOrientation),
                                  Telerik.Windows.Controls.RibbonView.ButtonSize.Small, IconStoreExtensions.LoadIcon(IconStoreIcons.PageBreakPreview16));
            // The radio items are passed as left, center lines, center content, which differs from
            // the order their variables are declared in; the orientation items go in declaration
            // order.
            var alHorCenterGroup = new RibbonButtonWrapGroupViewModel(
                10,
                new RibbonButtonViewModel[]
                    {
                        new RibbonRadioGroupViewModel<Alignment?>(80, 0, _markerFormattingGroupService.ChangeAlignment, this._eventAggregator,
                            leftAlignRadioItem, centerLinesRadioItem, centerAlignRadioItem),
                        new RibbonRadioGroupViewModel<Orientation?>(80, 0, _markerFormattingGroupService.ChangeOrientation, this._eventAggregator,
                            orientationHorHorRadioItem, orientationVerVerRadioItem, orientationHorVerRadioItem)
                    });
            var frameTypes = GetFrameTypeViewModels();
            // One delegate goes to both the inner GroupViewModel and the drop-down button, so both
            // hand choices to the same ChangeFrameType method.
            var changeFrameType = _markerFormattingGroupService.ChangeFrameType;
            var dropDown = new GroupViewModel<FrameType?, MarkerFramesIcon>(ControlWidth, 0, changeFrameType, this._eventAggregator, frameTypes);
            var framesDropDown = new RibbonDropDownButtonViewModel<GroupViewModel<FrameType?, MarkerFramesIcon>, FrameType?>(
                    Properties.Resources.RibbonFrameDropDown, Telerik.Windows.Controls.RibbonView.ButtonSize.Large,
                    IconStoreExtensions.LoadIcon(IconStoreIcons.Chart2), changeFrameType, dropDown);
            // Used only as the first argument of the right-hand button group below.
            const int iconSpacingRight = 4;

            var actions = GetLinesOfTextActions();
            // As with frame types, the same ManipulateLines delegate is shared by the action group
            // and its drop-down button.
            var manipulateLines = _markerFormattingGroupService.ManipulateLines;
            var actionsLineViewModel = new GroupViewModel<LinesOfTextActions?, LinesOfTextIcon>(ControlWidth, 0, manipulateLines,
                this._eventAggregator, actions);
            var actionsLine = new RibbonDropDownButtonViewModel<GroupViewModel<LinesOfTextActions?, LinesOfTextIcon>, LinesOfTextActions?>
                (Properties.Resources.RibbonLinesOfTextDropDown, Telerik.Windows.Controls.RibbonView.ButtonSize.Large,
                IconStoreExtensions.LoadIcon(IconStoreIcons.MarkerTextLineEdtiOperation),
                manipulateLines, actionsLineViewModel);
            // The line-action drop-down is listed before the frame drop-down.
            var rightButtonGroup = new RibbonButtonGroupViewModel(iconSpacingRight, new RibbonButtonViewModel[] {actionsLine, framesDropDown});
            return new RibbonGroupViewModel(Properties.Resources.RibbonMarkerFormattingGroup, IconStoreExtensions.LoadIcon(IconStoreIcons.PageBreakPreview16), 
                new RibbonButtonViewModel[] {alHorCenterGroup, rightButtonGroup});
        }

        /// <summary>
        /// Returns the six line actions as icon items in a fixed order: insert left, insert above,
        /// insert below, delete, move up, move down.
        /// </summary>
        private static LinesOfTextIcon[] GetLinesOfTextActions()
        {
            var insertLeftButton = new LinesOfTextIcon(LinesOfTextActions.InsertLeft,
                            IconStoreExtensions.LoadIcon(IconStoreIcons.TextLinesInsertLeft16Ico));
            var insertAboveButton = new LinesOfTextIcon(LinesOfTextActions.InsertAbove,
                                      IconStoreExtensions.LoadIcon(IconStoreIcons.TextLinesInsertAbove16Ico));
            var insertBelowButton = new LinesOfTextIcon(LinesOfTextActions.InsertBelow,
                                                        IconStoreExtensions.LoadIcon(IconStoreIcons.TextLinesInsertBelow16Ico));
            var deleteButton = new LinesOfTextIcon(LinesOfTextActions.Delete,
                                 IconStoreExtensions.LoadIcon(IconStoreIcons.TextLinesDelete16Ico));
            var moveMarkerUpButton = new LinesOfTextIcon(LinesOfTextActions.MoveUp,
                            IconStoreExtensions.LoadIcon(IconStoreIcons.TextLinesMoveUp16Ico));
            var moveMarkerDownButton = new LinesOfTextIcon(LinesOfTextActions.MoveDown,
                                       IconStoreExtensions.LoadIcon(IconStoreIcons.TextLinesMoveDown16Ico));
            return new[] {insertLeftButton, insertAboveButton, insertBelowButton, deleteButton, moveMarkerUpButton, moveMarkerDownButton};
        }

        /// <summary>
        /// Returns the six frame types, but not in the order they are built: the array puts
        /// anchored before flashing, so edit the return line to change the order.
        /// </summary>
        private static MarkerFramesIcon[] GetFrameTypeViewModels()
        {
            var noFrame = new MarkerFramesIcon(FrameType.NoFrame, IconStoreExtensions.LoadIcon(IconStoreIcons.NoFrame));
            var flashing = new MarkerFramesIcon(FrameType.Flashing, IconStoreExtensions.LoadIcon(IconStoreIcons.Flashing));
            var anchored = new MarkerFramesIcon(FrameType.Anchored, IconStoreExtensions.LoadIcon(IconStoreIcons.Anchored));
            var centered = new MarkerFramesIcon(FrameType.Centered, IconStoreExtensions.LoadIcon(IconStoreIcons.Centered));
            var bevelCut = new MarkerFramesIcon(FrameType.BevelCut, IconStoreExtensions.LoadIcon(IconStoreIcons.BevelCutSmallIcon));
            var continous = new MarkerFramesIcon(FrameType.Continous, IconStoreExtensions.LoadIcon(IconStoreIcons.Continous));
            return new[] {noFrame, anchored, flashing, centered, bevelCut, continous};
        }

        /// <summary>
        /// The indexer throws KeyNotFoundException for a width with no label, which cannot happen
        /// here because CreateMarkerFontGroup passes only the dictionary's own keys.
        /// </summary>
        private RibbonComboBoxItemViewModel<FontWidth?> CreateFontWidth(FontWidth fontWidth)
        {
            return new RibbonComboBoxItemViewModel<FontWidth?>(_fontWidthsLabelsDictionary[fontWidth], fontWidth);
        }
        /// <summary>
        /// Mirrors CreateFontWidth for spacing; it relies on the same rule that only keys of
        /// _fontSpacingLabelsDictionary are passed in.
        /// </summary>
        private RibbonComboBoxItemViewModel<Spacing?> CreateFontSpacing(Spacing spacing)
        {
            return new RibbonComboBoxItemViewModel<Spacing?>(this._fontSpacingLabelsDictionary[spacing], spacing);
        }
    }
}
