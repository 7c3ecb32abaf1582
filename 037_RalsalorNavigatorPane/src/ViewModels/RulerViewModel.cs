/*
 * Builds the tick list for a ruler whose length follows the widest marker and whose spacing
 * follows the marker scale. Scale changes arrive through ScaleChangedEvent and width changes
 * through LongestMarkerWidth, and both lead to RecalculateRulerLines. That method replaces
 * RulerLines and RulerMajorLines with new collections and raises the change notifications itself,
 * because the private setters of those properties notify nothing.
 */
using Prism.Mvvm;
using Prism.Events;
using Ralsalor.Core.Views;
using Ralsalor.NavigatorPane.Events;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Diagnostics.CodeAnalysis;
using Ralsalor.Core.Wrappers;

namespace Ralsalor.NavigatorPane.ViewModels
{
	[SuppressMessage(category: "Style", checkId: "IDE1006", Justification = "False alarm raised by getters.")]
	public class RulerViewModel : BindableBase, IRulerViewModel
	{
		#region Fields

		/// <summary>
		/// Tick spacing at a scale of 100 percent; it is also the unscaled divisor when ticks are
		/// counted.
		/// </summary>
		private const int CentimeterRullerWidth = 12;
        private const int SpaceWidth = 15;
		private double _longestMarkerWidth;
        private int _millimeterRullerWidth;
		private Collection<IRulerLineViewModel> _rulerLines;
		private Thickness _margin;
		private Collection<IRulerLineViewModel> _rulerMajorLines;

		#endregion

        public RulerViewModel(IEventAggregator eventAggregator, IDefaultSettingsWrapper defaultSettingsWrapper)
        {
			// This runs one recalculation while the spacing is still 0, which yields a single tick
			// 0; two lines below, RulerLines is replaced by an empty collection.
			LongestMarkerWidth = -1;
			RulerLines = new Collection<IRulerLineViewModel>();
            // Integer arithmetic: a MarkerScale of 150 gives 12 * 150 / 100 = 18 pixels per
            // millimetre tick.
            _millimeterRullerWidth = CentimeterRullerWidth * defaultSettingsWrapper.MarkerScale / 100;
            RulerMajorLines = new Collection<IRulerLineViewModel>();
            
			eventAggregator.GetEvent<ScaleChangedEvent>()?.Subscribe(OnScaleChangedEvent);
        }

		private int CentimeterWidth => (10 * _millimeterRullerWidth);

		private void OnScaleChangedEvent(int e)
		{
			_millimeterRullerWidth = CentimeterRullerWidth * e / 100;

			RecalculateRulerLines();
		}

		#region Properties (public)

		public double LongestMarkerWidth
		{
			get => _longestMarkerWidth;
			set
			{
				const double wholeNumberDifference = 0.01;
				if (Math.Abs(_longestMarkerWidth - value) < wholeNumberDifference)
				{
					return;
				}

				_longestMarkerWidth = value;

				RecalculateRulerLines();
			}
		}

		/// <summary>
		/// Computed on each read; for example, 31 ticks at 12 pixels plus the 15-pixel space give
		/// 387.
		/// </summary>
		public int RulerWidth => (RulerLines.Count * _millimeterRullerWidth) + SpaceWidth;

		public Collection<IRulerLineViewModel> RulerLines
		{
			get => _rulerLines;
			private set => _rulerLines = value;
		}

		public Thickness Margin
        {
			get => _margin;
			private set => _margin = value;
        }

		public Collection<IRulerLineViewModel> RulerMajorLines
		{
			get => _rulerMajorLines;
			private set => _rulerMajorLines = value;
		}

		#endregion

		private void RecalculateRulerLines()
        {
            var maximumMarkerWidth = LongestMarkerWidth > CentimeterWidth ? LongestMarkerWidth : CentimeterWidth;
            // Example at scale 100 with a longest width of 250: the maximum is 250, above the 120
            // centimetre width; minors is ceil(20.83) = 21 and majors is ceil(21 / 10) = 3. The
            // loop then yields ticks 0 to 30, 31 in all, and tick 21 is flagged as max.
            var minors = (int)Math.Ceiling(LongestMarkerWidth / CentimeterRullerWidth);
            var majors = (int)Math.Ceiling(Math.Ceiling(maximumMarkerWidth / CentimeterRullerWidth) / 10);

            var result = new List<int>();

			for (var major = 0; major <= majors; major++)
			{
				var value = major * 10;
				result.Add(value);

                // The last major gets no minor ticks, so the ruler ends on a whole ten.
                if (major != majors)
                {
                    for (var minor = 1; minor <= 9; minor++)
                    {
                        result.Add(value + minor);
                    }
                }
			}

			RulerLines = new Collection<IRulerLineViewModel>(result.Select(a => new RulerLineViewModel(a, CentimeterWidth, _millimeterRullerWidth, a == minors)).ToList<IRulerLineViewModel>());
			RulerMajorLines = new Collection<IRulerLineViewModel>(result.Where(x => x % 10 == 0).Select(a => new RulerLineViewModel(a, CentimeterWidth, _millimeterRullerWidth, a == minors)).ToList<IRulerLineViewModel>());

			// Negative left margin of half a tick plus one pixel; with 12 pixels, -12 / 2 + 1 =
			// -5.
			Margin = new Thickness((-_millimeterRullerWidth / 2) + 1, 0, 0, 0);
			RaisePropertyChanged(nameof(RulerWidth));
			RaisePropertyChanged(nameof(RulerLines));
			RaisePropertyChanged(nameof(RulerMajorLines));
			RaisePropertyChanged(nameof(Margin));
		}
    }
}
