/*
 * Ribbon spinner for the top margin whose upper limit follows the document media. The constructor
 * subscribes to the navigator-created and media-changed events, and each handler recomputes
 * Maximum from the media height.
 */
using System;
using Prism.Commands;
using Prism.Events;
using Ralsalor.Business.Events;
using Ralsalor.Core;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.ViewModels;
using Ralsalor.Core.Views;

namespace Ralsalor.Printing.GridReliant.ViewModel
{
    public class TopBottomMarginNumericUpDownViewModel : RibbonNumericUpDownViewModel<TopMargin>
    {
        public TopBottomMarginNumericUpDownViewModel(IEventAggregator eventAggregator,
            NumericUpDownParameters upDownParameters, DelegateCommand<TopMargin> numericUpDownCommand,
            Func<NumericUpDownValue, TopMargin> convert, Func<TopMargin, NumericUpDownValue> convertBack) : base(eventAggregator, upDownParameters, numericUpDownCommand, convert, convertBack)
        {
            eventAggregator.GetEvent<NavigatorViewModelCreatedEvent>().Subscribe(OnNavigatorViewModelCreated);
            eventAggregator.GetEvent<Core.Events.ChangedMediaEvent>().Subscribe(OnAfterMediaChanged);
        }

        void OnNavigatorViewModelCreated(INavigatorViewModelCore e)
        {
            if (e != null)
            {
                // Media height divided by 30 and rounded to the nearest quarter: a height of 100
                // gives 400 / 30 = 13.33, Math.Round makes it 13, and 13 / 4 = 3.25.
                Maximum = Math.Round(e.DocumentMedia.MediaDimension.MediaHeight * 4.0 / 30) / 4;
            }
        }

        void OnAfterMediaChanged(Core.Events.ChangedMediaData e)
        {
            // Uses the same quarter-rounded formula, so both events give the same Maximum for the
            // same media.
            Maximum = Math.Round(e.Media.MediaDimension.MediaHeight * 4.0 / 30) / 4;
        }
    }
}
