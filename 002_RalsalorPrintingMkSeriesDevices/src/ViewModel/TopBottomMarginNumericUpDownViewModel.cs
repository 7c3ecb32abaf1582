/*
 * Limits the top/bottom margin input to a thirtieth of the media height, rounded to a quarter. The
 * limit is set when the navigator view model is created and recalculated whenever the media
 * changes. Both handlers use the same formula.
 */
using System;
using Ralsalor.Core;
using Ralsalor.Core.Events;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.ViewModels;
using Ralsalor.Core.Views;
using Ralsalor.Business.Events;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Events;


namespace Ralsalor.Printing.MkSeriesDevices.ViewModel
{
	public class TopBottomMarginNumericUpDownViewModel : RibbonNumericUpDownViewModel<TopMargin>
	{
		public TopBottomMarginNumericUpDownViewModel(IEventAggregator eventAggregator, NumericUpDownParameters upDownParameters, DelegateCommand<TopMargin> numericUpDownCommand, Func<NumericUpDownValue, TopMargin> convert, Func<TopMargin, NumericUpDownValue> convertBack)
			: base(eventAggregator, upDownParameters, numericUpDownCommand, convert, convertBack)
		{
			// Both subscriptions are made in the constructor, so events published before this view
			// model exists do not set Maximum.
			eventAggregator.GetEvent<NavigatorViewModelCreatedEvent>().Subscribe(SetInitialValues);
			eventAggregator.GetEvent<ChangedMediaEvent>().Subscribe(UpdateMaxMargin);
		}

		private void SetInitialValues(INavigatorViewModelCore navigatorViewModel)
		{
			if (navigatorViewModel != null)
			{
				// Height times 4 over 30, rounded, then divided by 4; e.g. height 100 gives 13.33,
				// rounded to 13, so Maximum is 3.25.
				Maximum = Math.Round(navigatorViewModel.DocumentMedia.MediaDimension.MediaHeight * 4d / 30d) / 4d;
			}
		}

		private void UpdateMaxMargin(ChangedMediaData changedMediaData)
		{
			// A media change overwrites the value set at navigator creation, using the new media
			// height.
			Maximum = Math.Round(changedMediaData.Media.MediaDimension.MediaHeight * 4d / 30d) / 4d;
		}
	}
}
