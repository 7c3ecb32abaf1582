/*
 * View model for the frame drawn around a marker. It keeps border sizes, the frame type and two
 * geometry view models for the front and back outlines. The data template name comes from the
 * navigator management service and depends on the marker's printer. On each Refresh, the base
 * refresh runs first, then the service's PreRefresh for the printer, then both geometries are
 * aligned to this component's marker and position. When the ribbon should be updated, a marker
 * length is published as well.
 */
using Prism.Events;
using Ralsalor.Business.MarkerComponents;
using Ralsalor.Core.Events;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.Services;
using Ralsalor.Core.ViewModels.MarkerComponents;
using Ralsalor.NavigatorPane.MarkerComponents;

namespace Ralsalor.NavigatorPane.ViewModels.MarkerComponents
{
    public class FrameComponentViewModel : ComponentViewModel, IFrameComponentViewModel
    {
        /// <summary>
        /// The same service handles template selection and the PreRefresh step in Refresh.
        /// </summary>
        private readonly INavigatorManagementService _navigatorManagementService;
        private FrameType _frameType;
        /// <summary>
        /// The three border and spacing sizes below raise no change notifications, unlike Right and
        /// FrameType.
        /// </summary>
        private int _rightLeftBorderWidth;
        private int _topBottomBorderHeight;
        private int _minFontSpaceHeight;
        private int _right;
        /// <summary>
        /// Both geometries are created in the constructor, so they are never null unless replaced
        /// through the setters.
        /// </summary>
        private IGeometryComponentViewModel _frameGeometryFront;
        private IGeometryComponentViewModel _frameGeometryBack;

        public FrameComponentViewModel(IEventAggregator eventAggregator, INavigatorManagementService navigatorManagementService) : base(eventAggregator)
        {
            _navigatorManagementService = navigatorManagementService;
            FrameGeometryFront = new GeometryComponentViewModel(eventAggregator);
            FrameGeometryBack = new GeometryComponentViewModel(eventAggregator);
            // Depth is set to the fixed value 99.
            Depth = 99;
        }

        public override string DataTemplateName => _navigatorManagementService.GetFrameComponentDataTemplate(this.MarkerViewModel.PrinterId);

        public override void OnMediaChanged()
        {
            base.OnMediaChanged();
            // BorderThickness is constant, but it is raised again so bound views re-read it after
            // a media change.
            RaisePropertyChanged(nameof(BorderThickness));
        }

        public int Right
        {
            get => _right;
            set
            {
                if (_right == value)
                    return;
                _right = value;
                RaisePropertyChanged(nameof(Right));
            }
        }

        public int RightLeftBorderWidth
        {
            get => _rightLeftBorderWidth;
            set => _rightLeftBorderWidth = value;
        }

        public int TopBottomBorderHeight
        {
            get => _topBottomBorderHeight;
            set => _topBottomBorderHeight = value;
        }

        public int MinFontSpaceHeight
        {
            get => _minFontSpaceHeight;
            set => _minFontSpaceHeight = value;
        }

        public FrameType FrameType
        {
            get => _frameType;
            set
            {
                if (_frameType == value)
                    return;
                _frameType = value;
                RaisePropertyChanged(nameof(FrameType));
            }
        }

        public double BorderThickness => 3.0;

        /// <summary>
        /// Maps a foreground of exactly "#000000" to "#333333"; any other foreground, including
        /// other spellings of the same color, gives "#FFFFFF".
        /// </summary>
        public string CutColor => this.ForegroundColor == "#000000" ? "#333333" : "#FFFFFF";

        public IGeometryComponentViewModel FrameGeometryFront
        {
            get => _frameGeometryFront;
            set => _frameGeometryFront = value;
        }

        public IGeometryComponentViewModel FrameGeometryBack
        {
            get => _frameGeometryBack;
            set => _frameGeometryBack = value;
        }


        /// <summary>
        /// Order matters: the base refresh and the service's PreRefresh run before the geometries
        /// copy MarkerViewModel, Left and Top, so the geometries receive the values as they stand
        /// after both.
        /// </summary>
        public override void Refresh(bool updateRibbon)
        {
            base.Refresh(updateRibbon);

            _navigatorManagementService.PreRefresh(MarkerViewModel.PrinterId, this);

            SetBaseDimensionsOnFrameGeometry(FrameGeometryFront);
            SetBaseDimensionsOnFrameGeometry(FrameGeometryBack);

            // The published length is MarkerViewModel.Width divided by 12.0; for example, a width
            // of 120 publishes 10.0.
            if (updateRibbon)
                EventAggregator.GetEvent<SettingsChangedEvent<MarkerLength>>().Publish(new MarkerLength(MarkerViewModel.Width / 12.0));
        }

        /// <summary>
        /// Gives a geometry the same marker, left and top as the frame; other dimensions are not
        /// copied.
        /// </summary>
        private void SetBaseDimensionsOnFrameGeometry(IComponentViewModel componentViewModel)
        {
            componentViewModel.MarkerViewModel = this.MarkerViewModel;
            componentViewModel.Left = this.Left;
            componentViewModel.Top = this.Top;
        }
    }
}
