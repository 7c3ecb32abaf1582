/*
 * Builds the ribbon's alignment group from two radio groups, vertical (bottom, center, top) and
 * horizontal (left, center, right), wrapped together under one named group with its icon. Each
 * radio group is handed its own line-by-line method of the injected formatting service, along with
 * the shared event aggregator. The factory holds no state besides these two dependencies, and each
 * CreateMarkerAlignmentGroup call builds new view models.
 */
using Norbeza.Core.Components.Enums;
using Prism.Events;
using Ralsalor.Business.Service;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.ViewModels;
using Ralsalor.Printing.GridReliant.Properties;
using Alignment = Norbeza.Core.Components.Enums.Alignment;
using VAlignment = Norbeza.Core.Components.Enums.VAlignment;

namespace Ralsalor.Printing.GridReliant.Factories
{
    public class MarkerFormatGroupFactory:IMarkerFormatGroupFactory
    {
        private readonly IMarkerFormattingGroupService _markerFormattingGroupService;
        private readonly IEventAggregator _eventAggregator;
        /// <summary>
        /// Passed as the first argument to both radio groups, the same value the font group factory
        /// gives its combos and orientation group.
        /// </summary>
        const int margins = 80;

        /// <summary>
        /// Only stores the dependencies; the controls are built on each CreateMarkerAlignmentGroup
        /// call.
        /// </summary>
        public MarkerFormatGroupFactory(IMarkerFormattingGroupService markerFormattingGroupService, IEventAggregator eventAggregator)
        {
            _markerFormattingGroupService = markerFormattingGroupService;
            _eventAggregator = eventAggregator;
        }

        public RibbonGroupViewModel CreateMarkerAlignmentGroup()
        {
            // Options are listed bottom, center, top, and all three share
            // VerticalAlignmentComboBoxHeaderText in the position where the orientation items pass
            // their tooltip title.
            var vAlignmentOptions = new IRibbonRadioItemViewModel<VAlignment?>[]
            {
                new RibbonRadioItemViewModel<VAlignment?> (
                        Resources.RibbonVAlignBottomButton,
                        VAlignment.Bottom,
                        Resources.VerticalAlignmentComboBoxHeaderText,
                        Telerik.Windows.Controls.RibbonView.ButtonSize.Small,
                        Resources.RibbonVAlignBottomToolTip),
                new RibbonRadioItemViewModel<VAlignment?> (
                        Resources.RibbonVAlignCenterButton,
                        VAlignment.Center,
                        Resources.VerticalAlignmentComboBoxHeaderText,
                        Telerik.Windows.Controls.RibbonView.ButtonSize.Small,
                        Resources.RibbonVAlignCenterToolTip),
                new RibbonRadioItemViewModel<VAlignment?> (
                        Resources.RibbonVAlignTopButton,
                        VAlignment.Top,
                        Resources.VerticalAlignmentComboBoxHeaderText,
                        Telerik.Windows.Controls.RibbonView.ButtonSize.Small,
                        Resources.RibbonVAlignTopToolTip)
            };

            // A chosen VAlignment goes to ChangeVAlignmentLineByLine; the 0 matches the second
            // argument of the orientation group in the font factory.
            var vAlignmentGroupContainer = new RibbonRadioGroupViewModel<VAlignment?>(
                margins, 
                0, 
                _markerFormattingGroupService.ChangeVAlignmentLineByLine, 
                _eventAggregator, 
                vAlignmentOptions);

            // Options run left, center, right, all sharing the RibbonAlignmentG resource in the
            // same title position.
            var hAlignmentOptions = new IRibbonRadioItemViewModel<Alignment?>[]
            {
                new RibbonRadioItemViewModel<Alignment?> (
                                Resources.RibbonAlignLeftButton,
                                Alignment.Left,
                                Resources.RibbonAlignmentG,
                                Telerik.Windows.Controls.RibbonView.ButtonSize.Small,
                                Resources.RibbonAlignmentLeftToolTip),
                    new RibbonRadioItemViewModel<Alignment?> (
                                Resources.RibbonAlignCenterButton,
                                Alignment.Center,
                                Resources.RibbonAlignmentG,
                                Telerik.Windows.Controls.RibbonView.ButtonSize.Small,
                                Resources.RibbonAlignmentCenterToolTip),
                    new RibbonRadioItemViewModel<Alignment?> (
                                Resources.RibbonAlignRightButton,
                                Alignment.Right,
                                Resources.RibbonAlignmentG,
                                Telerik.Windows.Controls.RibbonView.ButtonSize.Small,
                                Resources.RibbonAlignmentRightToolTip)
            };

            // Horizontal choices go to ChangeAlignmentLineByLine, a separate service method from
            // the vertical one.
            var hAlignmentGroupContainer = new RibbonRadioGroupViewModel<Alignment?>(
                margins, 
                0, 
                _markerFormattingGroupService.ChangeAlignmentLineByLine, 
                _eventAggregator, 
                hAlignmentOptions);

            // The wrap container holds the vertical group first, then the horizontal one.
            var alignmentContainer = new RibbonButtonWrapGroupViewModel(
                vAlignmentGroupContainer,
                hAlignmentGroupContainer);
            return new RibbonGroupViewModel(Resources.RibbonAlignmentGroupName, Resources.RibbonAlignmentGroupIcon, alignmentContainer);
        }
    }
}
