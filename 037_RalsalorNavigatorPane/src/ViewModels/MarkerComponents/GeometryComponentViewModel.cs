/*
 * Holds the bindable drawing state for a component rendered as shapes: four StreamGeometry
 * properties (frame, side, cut, layout), a dash pattern for the cut stroke, a cut colour derived
 * from the foreground colour and a constant border thickness. Each settable property skips an
 * unchanged value and otherwise raises PropertyChanged with its own name. The constructor sets
 * Depth and clears the dash pattern. The geometries stay null until something assigns them.
 */
using System.Windows;
using System.Windows.Media;
using Prism.Events;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.ViewModels.MarkerComponents;
using Ralsalor.Core.ViewModels;
using Ralsalor.NavigatorPane.MarkerComponents;

namespace Ralsalor.NavigatorPane.ViewModels.MarkerComponents
{
    public class GeometryComponentViewModel : ComponentViewModel, IGeometryComponentViewModel
    {
        private StreamGeometry _frameGeometry;

        private StreamGeometry _sideGeometry;

		private StreamGeometry _cutGeometry;

		private StreamGeometry _layoutGeometry;

		private string _cutStrokeDash;

		public GeometryComponentViewModel(IEventAggregator eventAggregator)
			: base(eventAggregator)
        {
			this.Depth = 99;
			// With an empty string rather than null, a binding gets a non-null dash value from the
			// start, and assigning an empty string later raises no change.
			this.CutStrokeDash = string.Empty;
		}

        #region Geometry Bindings

        public StreamGeometry FrameGeometry
        {
            get { return _frameGeometry; }
            set
            {
                // The static Equals accepts null on either side, so both setting the first
                // geometry and clearing one back to null go through.
                if (Equals(_frameGeometry, value)) return;
                _frameGeometry = value;
                RaisePropertyChanged(nameof(FrameGeometry));
            }
        }

        public StreamGeometry SideGeometry
        {
            get { return _sideGeometry; }
            set
            {
                if (Equals(value, _sideGeometry)) return;
                _sideGeometry = value;
                RaisePropertyChanged(nameof(SideGeometry));
            }
        }

		public StreamGeometry CutGeometry
		{
			get { return _cutGeometry; }
			set
			{
				if (Equals(value, _cutGeometry)) return;
				_cutGeometry = value;
				RaisePropertyChanged(nameof(CutGeometry));
			}
		}

		public StreamGeometry LayoutGeometry
		{
			get { return _layoutGeometry; }
			set
			{
				if (Equals(value, _layoutGeometry)) return;
				_layoutGeometry = value;
				RaisePropertyChanged(nameof(LayoutGeometry));
			}
		}

		public string CutStrokeDash
		{
			get { return _cutStrokeDash; }
			set
			{
				// Strings compare by value here, so reassigning identical dash text raises no
				// event.
				if (value == _cutStrokeDash) return;
				_cutStrokeDash = value;
				RaisePropertyChanged(nameof(CutStrokeDash));
			}
		}

		/// <summary>
		/// Computed on each read: ForegroundColor "Black" gives "Red", and any other value,
		/// including null, gives "Blue".
		/// </summary>
		public string CutColor => this.ForegroundColor == "Black" ? "Red" : "Blue";

		#endregion

		#region IDataTemplateNameProvider Members

		public override string DataTemplateName
        {
            get { return nameof(GeometryComponentViewModel); }
        }

        #endregion

		#region Visual Properties

		/// <summary>
		/// The same value on every instance; it has no setter and raises no change notification.
		/// </summary>
		public double BorderThickness { get { return 3;} }
		#endregion
    }
}
