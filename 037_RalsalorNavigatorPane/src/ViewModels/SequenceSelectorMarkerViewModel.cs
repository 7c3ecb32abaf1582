/*
 * Holds what the view needs to draw a sequence selector marker: its size, its background and
 * foreground colour strings, its orientation and a shape parsed once from path markup. It also
 * holds the target columns and image components to place on the marker. Both collections are
 * created once and exposed without setters, so callers fill and clear them in place and collection
 * observers see each change. Only MarkerWidth raises PropertyChanged; the other settable
 * properties store their values silently.
 */
using Prism.Mvvm;
using Ralsalor.Core.MarkerComponents;
using System.Collections.ObjectModel;
using Ralsalor.Core.ViewModels;
using System.Windows.Media;
using System.Diagnostics.CodeAnalysis;

namespace Ralsalor.NavigatorPane.ViewModels
{
	[SuppressMessage(category: "Style", checkId: "IDE1006", Justification = "False alarm raised by getters.")]
	public class SequenceSelectorMarkerViewModel : BindableBase, ISequenceSelectorMarkerViewModel
	{
        #region Fields

		private readonly ObservableCollection<ISequenceColumnViewModel> _sequenceTargetCells = new ObservableCollection<ISequenceColumnViewModel>();
        private readonly ObservableCollection<ISimpleImageComponentViewModel> _imageViewModels = new ObservableCollection<ISimpleImageComponentViewModel>();
        private int _markerWidth;
        private readonly MarkerOrientation _markerOrientation;
        private int _markerHeight;
        private string _markerBackground;
        private readonly string _foregroundColor;
        private readonly Geometry _geometry;
        private bool _editTemplateAllowed;

        #endregion

        #region Constructors

        public SequenceSelectorMarkerViewModel(int markerWidth, int markerHeight, string markerBackground, string mediaGeometry, string foregroundColor, MarkerOrientation markerOrientation)
        {
            _markerOrientation = markerOrientation;
            MarkerWidth = markerWidth;
            MarkerHeight = markerHeight;
            MarkerBackground = markerBackground;
            _foregroundColor = foregroundColor;
            // Geometry.Parse runs once here and throws on markup it cannot read, so construction
            // fails instead of leaving a null shape.
            _geometry = Geometry.Parse(mediaGeometry);
        }

        #endregion

        #region Properties (public)

		public ObservableCollection<ISequenceColumnViewModel> SequenceTargetCells => _sequenceTargetCells;
        public ObservableCollection<ISimpleImageComponentViewModel> ImageComponentViewModels => _imageViewModels;

        public int MarkerHeight
        {
            get => _markerHeight;
            // Setting this raises no change notification, so a bound view is not told about a new
            // height.
            set => _markerHeight = value;
        }

        public int MarkerWidth
        {
            get => _markerWidth;
            set
            {
                // Equal widths are ignored, so no redundant notification is raised.
                if (value == _markerWidth)
                {
                    return;
                }
                _markerWidth = value;
                RaisePropertyChanged(nameof(MarkerWidth));
            }
        }

        public MarkerOrientation MarkerOrientation => _markerOrientation;
        public string MarkerBackground
        {
            get => _markerBackground;
            set => _markerBackground = value;
        }
        public string ForegroundColor => _foregroundColor;

        public bool EditTemplateAllowed
        {
            get => _editTemplateAllowed;
            set => _editTemplateAllowed = value;
        }

        public Geometry MediaGeometry => _geometry;

        #endregion
    }
}
