/*
 * Limits the left/right margin input to one third of the marker length, rounded to a quarter. It
 * subscribes to marker-length changes in the constructor and recalculates Maximum on each one.
 */
using System;
using Ralsalor.Business.MarkerComponents;
using Ralsalor.Core;
using Ralsalor.Core.Events;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.ViewModels;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Events;


namespace Ralsalor.Printing.MkSeriesDevices.ViewModel
{
    public class LeftRightMarginNumericUpDownViewModel : RibbonNumericUpDownViewModel<LeftMargin>
    {
        public LeftRightMarginNumericUpDownViewModel(IEventAggregator eventAggregator, NumericUpDownParameters upDownParameters, DelegateCommand<LeftMargin> numericUpDownCommand, Func<NumericUpDownValue, LeftMargin> convert, Func<LeftMargin, NumericUpDownValue> convertBack)
            : base(eventAggregator, upDownParameters, numericUpDownCommand, convert, convertBack)
        {
            eventAggregator.GetEvent<SettingsChangedEvent<MarkerLength>>().Subscribe(UpdateMaxMargin);
        }

        private void UpdateMaxMargin(MarkerLength length)
        {
            // A length with no numeric value leaves the current Maximum unchanged.
            if (length.DoubleValue != null)
            {
                // Length divided by 3, times 4, rounded, divided by 4; e.g. length 10 gives 13.33,
                // rounded to 13, so Maximum is 3.25. Math.Round's default rounds midpoints to
                // even.
                Maximum = Math.Round(length.DoubleValue.Value / 3 * 4) / 4;
            }
        }
    }
}
