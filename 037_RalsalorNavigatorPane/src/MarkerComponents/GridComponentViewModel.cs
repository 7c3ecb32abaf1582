/*
 * Base view model for a grid marker component that tracks whether the component is being edited
 * and tells the rest of the pane through the event aggregator. Focus, click and end-edit handlers
 * set Depth (5 at rest, 10 when active) and IsFocused. The IsFocused setter publishes
 * SelectedMarkerEvent and refreshes the derived ShowVisible and EditVisible flags.
 * FocusChangedEvent carries this component when it gains focus, or null when it loses it.
 * Read-only markers never become focused. The add/remove commands are taken from the injected
 * service.
 */
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Ralsalor.Business.Events;
using Ralsalor.Business.Service;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.Services;
using Ralsalor.Core.ViewModels.MarkerComponents;
using Ralsalor.NavigatorPane.Events;
using Prism.Commands;
using Prism.Events;

namespace Ralsalor.NavigatorPane.MarkerComponents
{
    public abstract class GridComponentViewModel : ComponentViewModel, IGridComponentViewModel
    {
        protected readonly INavigatorManagementService NavigatorManagementService;
        private readonly IAddRemoveMarkerService _addRemoveService;

        /// <summary>
        /// Each of the three command properties reads through to the injected add/remove service
        /// and yields null when that service was passed as null.
        /// </summary>
        public DelegateCommand RemoveMarkerCommand => _addRemoveService?.RemoveMarkerCommand;
        public DelegateCommand CreateMarkerCommand => _addRemoveService?.CreateMarkerCommand;
        public DelegateCommand CreateMarkerOrMoveFocusCommand => _addRemoveService?.CreateMarkerOrMoveFocusCommand;

        protected GridComponentViewModel(IEventAggregator eventAggregator,
            INavigatorManagementService navigatorManagementService,
            IAddRemoveMarkerService addRemoveMarkerService) : base(eventAggregator)
        {
            NavigatorManagementService = navigatorManagementService;
            _addRemoveService = addRemoveMarkerService;
            _endEdit = new DelegateCommand(GotEndEdit);
            // Depth starts at 5, the same value LostFocus restores; GotFocus and OnClick raise it
            // to 10.
            Depth = 5;
        }

        private void GotEndEdit()
        {
            IsFocused = false;
        }

        public virtual void LostFocus(object sender, RoutedEventArgs e)
        {
            Depth = 5;
            // Publishing null on FocusChangedEvent signals that no component holds focus; the
            // IsFocused assignment before it is ignored by the setter for read-only markers.
            IsFocused = false;         
            EventAggregator.GetEvent<FocusChangedEvent>().Publish(null);
        }

        public virtual void GotFocus(object sender, RoutedEventArgs e)
        {
            Depth = 10;

            GotFocus();
        }

        private void GotFocus()
        {
            // For read-only markers IsFocused stays false, because the setter returns early for
            // them, and FocusChangedEvent is not published, so editable markers alone can claim
            // focus.
            IsFocused = !MarkerViewModel.IsReadOnly;

            if (!MarkerViewModel.IsReadOnly)
                EventAggregator.GetEvent<FocusChangedEvent>().Publish(this);
        }

        public virtual void OnClick(object sender, MouseButtonEventArgs e)
        {
            Depth = 10;            
            GotFocus();            
        }

        private DelegateCommand _endEdit;

        public DelegateCommand EndEdit => _endEdit;

        /// <summary>
        /// The display view collapses only while focused and not vertical; a vertical component
        /// keeps both views visible during editing. The explicit cast throws if Settings is not
        /// IGridComponentSettings.
        /// </summary>
        public Visibility ShowVisible => IsFocused && ((IGridComponentSettings) Settings).Orientation != Orientation.Vertical ? Visibility.Collapsed : Visibility.Visible;

        public Visibility EditVisible => IsFocused ? Visibility.Visible : Visibility.Collapsed;

        private HorizontalAlignment _showAligment;

        public HorizontalAlignment ShowAligment
        {
            get => _showAligment;
            set
            {
                if (_showAligment == value) return;
                _showAligment = value;
                RaisePropertyChanged();
            }
        }

        private bool _isFocused;

        public bool IsFocused
        {
            get => _isFocused;
            set
            {
                // Unchanged values and read-only markers return early, so neither the event nor
                // any notification fires for them.
                if (_isFocused == value || MarkerViewModel.IsReadOnly) return;
                _isFocused = value;

                // Only the change to focused publishes SelectedMarkerEvent, with the marker view
                // model as payload; losing focus publishes nothing here.
                if (_isFocused)
                    EventAggregator.GetEvent<SelectedMarkerEvent>().Publish(MarkerViewModel);

                RaisePropertyChanged();
                // ShowVisible and EditVisible are computed from IsFocused and have no setters, so
                // they must be notified here or bindings would keep stale visibility.
                RaisePropertyChanged(nameof(ShowVisible));
                RaisePropertyChanged(nameof(EditVisible));
            }
        }

        private int _rotateAngle;

        public int RotateAngle
        {
            get => _rotateAngle;
            set
            {
                if (value == _rotateAngle) return;
                _rotateAngle = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Evaluated on every read by the management service; the 'as' cast passes null when
        /// Settings is not grid settings.
        /// </summary>
        public bool IsHidden => NavigatorManagementService.IsHidden(MarkerViewModel.PrinterId, Settings as IGridComponentSettings);

        protected decimal? CalculateFrameWidth()
        {
            // Takes the Width of the first IFrameSettings among the marker's component settings,
            // or null when there is no frame.
            return MarkerViewModel.GetComponentsSettings().OfType<IFrameSettings>().FirstOrDefault()?.Width;
        }
    }
}
