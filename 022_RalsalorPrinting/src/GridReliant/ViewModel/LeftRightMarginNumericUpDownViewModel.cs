/*
 * Provides a ribbon up-down for the left margin. Its Maximum is recalculated whenever a
 * MarkerLength settings change is published, so the margin stays within a share of the marker
 * length.
 */
namespace Ralsalor.Printing.GridReliant.ViewModel
{
    using System;
    using Business.MarkerComponents;
    using Core;
    using Core.MarkerComponents;
    using Core.ViewModels;

    public class LeftRightMarginNumericUpDownViewModel : RibbonNumericUpDownViewModel<LeftMargin>
    {
        public LeftRightMarginNumericUpDownViewModel(Prism.Events.IEventAggregator eventAggregator, NumericUpDownParameters upDownParameters,
                                                 Prism.Commands.DelegateCommand<LeftMargin> numericUpDownCommand, Func<NumericUpDownValue, LeftMargin> convert, Func<LeftMargin, NumericUpDownValue> convertBack)
            : base(eventAggregator, upDownParameters, numericUpDownCommand, convert, convertBack)
        {
            eventAggregator.GetEvent<Core.Events.SettingsChangedEvent<MarkerLength>>().Subscribe(this.OnMarkerLengthChanged);
        }

        private void OnMarkerLengthChanged(MarkerLength e)
        {
            // A null length leaves the current Maximum untouched.
            if (e.DoubleValue != null)
            {
                // Gives a third of the length rounded to the nearest 0.25. For example, 25 gives
                // 8.333 * 4 = 33.33, which rounds to 33, and 33 / 4 = 8.25. Midpoints round to
                // even, per the Math.Round default.
                Maximum = Math.Round(e.DoubleValue.Value/3*4) / 4;
            }
        }
    }
}
