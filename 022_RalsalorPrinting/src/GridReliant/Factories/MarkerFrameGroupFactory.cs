/*
 * Builds the ribbon group for text box frames: a line-thickness spinner, enable-all and
 * disable-all buttons, and four side toggles, each wired to a command from the text box frame
 * service. The side toggles do not keep their own thickness; each reads the spinner's current
 * value through a lambda, so all four share that one field's state. The controls are nested into
 * two wrap groups, thickness with the all/none row, and the top/bottom and left/right toggle rows,
 * which become the returned group.
 */
using Ralsalor.Core.ViewModels;
using Ralsalor.Core.Services;
using Prism.Events;
using Ralsalor.Core.Enums;
using Ralsalor.Printing.GridReliant.ViewModel;
using Ralsalor.Printing.GridReliant.Properties;
using Telerik.Windows.Controls.RibbonView;
using Ralsalor.Core;

namespace Ralsalor.Printing.GridReliant.Factories
{
    public class MarkerFrameGroupFactory : IMarkerFrameGroupFactory
    {
        private readonly ITextBoxFrameService _textBoxFrameService;
        private readonly IEventAggregator _eventAggregator;

        public MarkerFrameGroupFactory(ITextBoxFrameService textBoxFrameService, IEventAggregator eventAggregator)
        {
            _textBoxFrameService = textBoxFrameService;
            _eventAggregator = eventAggregator;
        }

        public RibbonGroupViewModel CreateMarkerFrameGroup()
        {
            // The thickness field must be created before the toggles, because every toggle's
            // thickness lambda captures this variable.
            var groupThicknessField =
                new FrameLineThicknessNumericUpDownViewModel(_eventAggregator, _textBoxFrameService.ChangeFrameThicknessCommand);

            var frameEnableAll = new RibbonButtonViewModel(
                Resources.RibbonFrameEnableAll, ButtonSize.Small, Resources.ImgLineThickness16,
                _textBoxFrameService.ChangeFrameAll);

            var frameDisableAll = new RibbonButtonViewModel(
                Resources.RibbonFrameDisableAll, ButtonSize.Small, Resources.ImgLineThicknessOff16,
                _textBoxFrameService.ChangeFrameNone);

            // The lambda runs on each call, so it returns the spinner's value at that moment
            // rather than at construction; a null Value falls back to 0.25, e.g. null gives 0.25m
            // and 1.5 gives 1.5m.
            var frameTop = new FrameRibbonToggleViewModel(Resources.ImgFrameTopRow,
                Resources.RibbonFrameTop, _textBoxFrameService.ChangeFrameTop,
                _eventAggregator, FrameSide.Top, () => (decimal)(groupThicknessField.Value ?? 0.25));

            var frameBottom = new FrameRibbonToggleViewModel(Resources.ImgFrameBottomRow,
                Resources.RibbonFrameBottom, _textBoxFrameService.ChangeFrameBottom,
                _eventAggregator, FrameSide.Bottom,
                () => (decimal)(groupThicknessField.Value ?? 0.25));

            var frameLeft = new FrameRibbonToggleViewModel(Resources.ImgFrameFlatLeft,
                Resources.RibbonFrameLeft, _textBoxFrameService.ChangeFrameLeft, _eventAggregator, FrameSide.Left,
                () => (decimal)(groupThicknessField.Value ?? 0.25));

            var frameRight = new FrameRibbonToggleViewModel(Resources.ImgFrameFlatRight,
                Resources.RibbonFrameRight, _textBoxFrameService.ChangeFrameRight, _eventAggregator,
                FrameSide.Right, () => (decimal)(groupThicknessField.Value ?? 0.25));

            // Top pairs with bottom and left with right, so each row holds one axis of the frame.
            var topBottomRow = new RibbonButtonsRowViewModel(frameTop, frameBottom);
            var leftRightRow = new RibbonButtonsRowViewModel(frameLeft, frameRight);

            var sideTogglesGroup =
                new RibbonButtonWrapGroupViewModel(
                    topBottomRow,
                    leftRightRow);

            var groupThickness = new RibbonButtonGroupViewModel(
                groupThicknessField);

            var enableDisableText =
                new RibbonButtonsRowViewModel(frameEnableAll, frameDisableAll);

            var thicknessGroup = new RibbonButtonWrapGroupViewModel(
                groupThickness,
                enableDisableText);

            // The argument order puts thicknessGroup ahead of sideTogglesGroup inside the returned
            // group.
            return new RibbonGroupViewModel(Resources.RibbonFrameGroupName, Resources.ImgLineThickness16,
                thicknessGroup, sideTogglesGroup);
        }
    }
}
