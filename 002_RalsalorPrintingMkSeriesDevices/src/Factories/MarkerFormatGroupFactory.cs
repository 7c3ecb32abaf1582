/*
 * Builds the ribbon group for marker text alignment. Two radio groups, one for vertical and one
 * for horizontal alignment, are wrapped together inside a titled ribbon group. Each selection goes
 * to the formatting service's line-by-line change handler along with the shared event aggregator.
 * Every call creates new view models.
 */
using Microsoft.Practices.Prism.Events;
using Ralsalor.Business.Service;
using Ralsalor.Core;
using Ralsalor.Core.ViewModels;
using Ralsalor.Printing.MkSeriesDevices.Properties;
using Telerik.Windows.Controls.RibbonView;
using AlignmentCore = Ralsalor.Core.MarkerComponents.Alignment;
using VAlignment = Ralsalor.Core.MarkerComponents.VAlignment;

namespace Ralsalor.Printing.MkSeriesDevices.Factories
{
    public class MarkerFormatGroupFactory : IMarkerFormatGroupFactory
    {
        private readonly IMarkerFormattingGroupService _markerFormattingGroupService;
        private readonly IEventAggregator _eventAggregator;
        /// <summary>
        /// Width limit passed to both radio groups; the length group in
        /// TemplateLayoutCutGroupFactory passes the literal 80 instead of sharing this constant.
        /// </summary>
        private const int MaxWidth = 80;

        public MarkerFormatGroupFactory(IMarkerFormattingGroupService markerFormattingGroupService, 
            IEventAggregator eventAggregator)
        {
            _markerFormattingGroupService = markerFormattingGroupService;
            _eventAggregator = eventAggregator;
        }

        public RibbonGroupViewModel CreateMarkerAlignmentGroup()
        {
            // The three vertical items share the key "vAlignment", which is separate from the
            // "Alignment" key used by the horizontal items below.
            var topVAlignment = new RibbonRadioItemViewModel<VAlignment?>(Resources.RibbonVAlignTopButton, VAlignment.Top,
                "vAlignment", ButtonSize.Small,
                "/Ralsalor.Resources;component/Images/vAlignTop_16.png");

            // The center button carries VAlignment.Normal, not a Center value, so code matching on
            // the selected vertical value must expect Normal.
            var centerVAlignment = new RibbonRadioItemViewModel<VAlignment?>(Resources.RibbonVAlignCenterButton, VAlignment.Normal,
                "vAlignment", ButtonSize.Small,
                "/Ralsalor.Resources;component/Images/vAlignCenter_16.png");

            var bottomVAlignment = new RibbonRadioItemViewModel<VAlignment?>(Resources.RibbonVAlignBottomButton, VAlignment.Bottom,
                "vAlignment", ButtonSize.Small, "/Ralsalor.Resources;component/Images/vAlignBottom_16.png");


            // Items are passed in top, center, bottom order. The selected value is handed to
            // ChangeVAlignmentLineByLine.
            var vAlignmentButtonGroup = new RibbonRadioGroupViewModel<VAlignment?>(MaxWidth, 0, 
                _markerFormattingGroupService.ChangeVAlignmentLineByLine, _eventAggregator,
                topVAlignment, centerVAlignment, bottomVAlignment);

            var leftAlignment = new RibbonRadioItemViewModel<AlignmentCore?>(Resources.RibbonAlignLeftButton, AlignmentCore.Left,
                "Alignment", ButtonSize.Small,
                "/Ralsalor.Resources;component/Images/alignLeft_16.png");

            var centerAlignment = new RibbonRadioItemViewModel<AlignmentCore?>(Resources.RibbonAlignCenterButton, AlignmentCore.Center,
                "Alignment", ButtonSize.Small,
                "/Ralsalor.Resources;component/Images/alignCenter_16.png");

            var rightAlignment = new RibbonRadioItemViewModel<AlignmentCore?>(Resources.RibbonAlignRightButton, AlignmentCore.Right,
                "Alignment", ButtonSize.Small, "/Ralsalor.Resources;component/Images/alignRight_16.png");


            // Same shape as the vertical group, but with left, center and right items, and wired
            // to ChangeAlignmentLineByLine.
            var alignmentButtonGroup = new RibbonRadioGroupViewModel<AlignmentCore?>(MaxWidth, 0, _markerFormattingGroupService.ChangeAlignmentLineByLine,
                _eventAggregator, leftAlignment, centerAlignment, rightAlignment);

            var buttonLineAligmentGroup = new RibbonButtonWrapGroupViewModel(vAlignmentButtonGroup,
                alignmentButtonGroup);

            // The group's own icon reuses the left-align image rather than a separate group image.
            return new RibbonGroupViewModel(Resources.RibbonAlignmentGroupName, "/Ralsalor.Resources;component/Images/alignLeft_16.png", buttonLineAligmentGroup);
        }
    }
}
