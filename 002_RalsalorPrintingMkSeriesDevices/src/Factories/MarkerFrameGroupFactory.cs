/*
 * Assembles the ribbon group for text box frame editing as two rows of three small buttons,
 * wrapped into one group that shows the frame-all icon. The enable-all and disable-all buttons
 * call the frame service's actions directly. Each of the four side toggles wraps a typed command
 * from that service together with the event aggregator, plus a lambda that maps the toggle's
 * checked state to the side enum's True or False.
 */
using Ralsalor.Core.Services;
using Ralsalor.Core.ViewModels;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Events;
using Ralsalor.Printing.MkSeriesDevices.Properties;
using Ralsalor.Core.MarkerComponents;

namespace Ralsalor.Printing.MkSeriesDevices.Factories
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

		/// <summary>
		/// New view models are built on every call, so each caller gets its own independent group
		/// instance rather than a shared one.
		/// </summary>
		public RibbonGroupViewModel CreateMarkerFrameGroup()
		{
			var btnFrameAll = new RibbonButtonViewModel(Resources.RibbonFrameEnableAll, Telerik.Windows.Controls.RibbonView.ButtonSize.Small, "/Ralsalor.Resources;component/Images/frameAll_16.png", _textBoxFrameService.ChangeFrameAll);

			// The service command must be a DelegateCommand of the matching nullable enum type, or
			// this cast throws at runtime. The lambda turns the toggle's bool into the enum value,
			// so checked gives FrameTop.True and unchecked gives FrameTop.False.
			var toggleFrameTop   = new RibbonToggleViewModel<FrameTop?>(Telerik.Windows.Controls.RibbonView.ButtonSize.Small, "/Ralsalor.Resources;component/Images/frameTop_16.png", Resources.RibbonFrameTop, (DelegateCommand<FrameTop?>)_textBoxFrameService.ChangeFrameTop, _eventAggregator, x => x ? FrameTop.True : FrameTop.False) { ShowText = false };
			var toggleFrameBottom = new RibbonToggleViewModel<FrameBottom?>(Telerik.Windows.Controls.RibbonView.ButtonSize.Small, "/Ralsalor.Resources;component/Images/frameBottom_16.png", Resources.RibbonFrameBottom, (DelegateCommand<FrameBottom?>)_textBoxFrameService.ChangeFrameBottom, _eventAggregator, x => x ? FrameBottom.True : FrameBottom.False) { ShowText = false };
			// The top row pairs enable-all with the top and bottom toggles, and the bottom row
			// pairs disable-all with the left and right toggles.
			var rowTop = new RibbonButtonsRowViewModel(new RibbonButtonViewModel[] { btnFrameAll, toggleFrameTop, toggleFrameBottom });

			var btnFrameNone    = new RibbonButtonViewModel(Resources.RibbonFrameDisableAll, Telerik.Windows.Controls.RibbonView.ButtonSize.Small, "/Ralsalor.Resources;component/Images/frameNone_16.png", _textBoxFrameService.ChangeFrameNone);
			var toggleFrameLeft   = new RibbonToggleViewModel<FrameLeft?>(Telerik.Windows.Controls.RibbonView.ButtonSize.Small, "/Ralsalor.Resources;component/Images/frameLeft_16.png", Resources.RibbonFrameLeft, (DelegateCommand<FrameLeft?>)_textBoxFrameService.ChangeFrameLeft, _eventAggregator, x => x ? FrameLeft.True : FrameLeft.False) { ShowText = false };
			var toggleFrameRight  = new RibbonToggleViewModel<FrameRight?>(Telerik.Windows.Controls.RibbonView.ButtonSize.Small, "/Ralsalor.Resources;component/Images/frameRight_16.png", Resources.RibbonFrameRight, (DelegateCommand<FrameRight?>)_textBoxFrameService.ChangeFrameRight, _eventAggregator, x => x ? FrameRight.True : FrameRight.False) { ShowText = false };
			var rowBottom = new RibbonButtonsRowViewModel(new RibbonButtonViewModel[] { btnFrameNone, toggleFrameLeft, toggleFrameRight });
		    
			// Both rows go into a single wrap group, which becomes the group's only child.
			var wrapGroup = new RibbonButtonWrapGroupViewModel(new RibbonButtonViewModel[] { rowTop, rowBottom });

			var markerFrameGroup = new RibbonGroupViewModel(Resources.RibbonFrameGroupName, "/Ralsalor.Resources;component/Images/frameAll_16.png", new RibbonButtonViewModel[] { wrapGroup });
			return markerFrameGroup;
		}
	}
}
