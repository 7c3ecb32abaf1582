/*
 * Trigger action that shows a modal RadWindow for a Prism interaction request carrying an
 * OpenModalDialogNotification, and closes it when a CloseModalEvent arrives. Invoke gets a
 * DialogHelper from the show function, stores its close action, opens the dialog (which blocks)
 * and runs the callback afterwards. A CloseModalEvent with true marks the tracked notification
 * confirmed before closing. The default show function keeps the notification and window in static
 * fields shared by all instances, so only the latest dialog it built is tracked. For manual
 * startup placement it recentres that window over the main window on load and on each resize.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interactivity;
using Prism.Events;
using Prism.Interactivity.InteractionRequest;
using CommonServiceLocator;
using Ralsalor.Core.Annotations;
using Ralsalor.Core.Events;
using Telerik.Windows.Controls;

namespace Ralsalor.Core.Interaction
{
    [CLSCompliant(false)]
    public class OpenModalDialogAction : TriggerAction<FrameworkElement>
    {
        [NotNull]
        private readonly Func<OpenModalDialogNotification, DialogHelper> _showModal;
        [NotNull]
        private readonly IEventAggregator _eventAggregator;
        /// <summary>
        /// Per-instance close action; it is cleared after use, so a second close request does
        /// nothing.
        /// </summary>
        private Action _closeAction;
        /// <summary>
        /// Static, set by each default OpenModalDialog call and read by OnCloseModal and
        /// CenterByDefault.
        /// </summary>
        private static OpenModalDialogNotification _notification;
        private static RadWindow _window;

        public OpenModalDialogAction()
            : this(OpenModalDialog, ServiceLocator.Current.GetInstance<IEventAggregator>())
        {
        }

        public OpenModalDialogAction(Func<OpenModalDialogNotification, DialogHelper> showModal, IEventAggregator eventAggregator)
        {
            _showModal = showModal;
            _eventAggregator = eventAggregator;
            // UIThread delivery means the close action runs on the dispatcher thread even when the
            // event is published from elsewhere.
            eventAggregator.GetEvent<CloseModalEvent>()?.Subscribe(OnCloseModal, ThreadOption.UIThread);
        }

        private void OnCloseModal(bool confirmed)
        {
            // A false payload only closes the dialog and leaves Confirmed as it was.
            if (confirmed && _notification != null)
            {
                _notification.Confirmed = true;
            }

            CloseDialog();
        }

        protected override void Invoke(object parameter)
        {
            var notification = parameter as InteractionRequestedEventArgs;
            var modalDialogNotification = notification?.Context as OpenModalDialogNotification;
            if (notification == null || modalDialogNotification == null)
            {
                return;
            }

            try
            {
                var dialog = _showModal(modalDialogNotification);
                // Stored before OpenAction because that call blocks; a CloseModalEvent raised
                // while the dialog is up needs this action to close it.
                _closeAction = dialog.CloseAction;
                dialog.OpenAction();
                // Runs after the dialog has closed, since OpenAction returns only then.
                notification.Callback();
            }
            catch (IOException e)
            {
                _eventAggregator.GetEvent<ReportExceptionEvent>().Publish(e);
                // An IOException from building or showing the dialog is reported and any stored
                // close action runs; the callback is skipped.
                CloseDialog();
            }
        }

        private void CloseDialog()
        {
            // Does nothing when no close action is stored, e.g. on a close event with no open
            // dialog.
            _closeAction?.Invoke();
            _closeAction = null;
        }

        private static DialogHelper OpenModalDialog(OpenModalDialogNotification openModalDialogNotification)
        {
            _notification = openModalDialogNotification;
            var mainWnd = Application.Current.MainWindow;
            // SizeToContent grows the window up to caps of the main window's actual size less 20,
            // floored at 200 high and 300 wide; a 900-high main window gives 880. Without a main
            // window the caps are 600 and 800. FindResource throws if the template key is absent.
            var window = new RadWindow
            {
                Name = "modalWindow",
                Content = openModalDialogNotification.ModalDialogView,
                Header = openModalDialogNotification.Title,
                Template = Application.Current.FindResource("DataImportRadWindowTemplate") as ControlTemplate,
                SizeToContent = true,
                MaxHeight = Math.Max(200, (mainWnd?.ActualHeight - 20) ?? 600),
                MaxWidth = Math.Max(300, (mainWnd?.ActualWidth - 20) ?? 800),
                Owner = mainWnd,
                WindowStartupLocation = openModalDialogNotification.WindowStartupLocation,
                ResizeMode = ResizeMode.NoResize,
            };
            _window = window;

            // Only manual placement hooks the centring handlers; other startup locations are left
            // to RadWindow.
            if (openModalDialogNotification.WindowStartupLocation == WindowStartupLocation.Manual)
            {
                _window.SizeChanged += CenterByDefault;
                _window.Loaded += CenterByDefault;
                _window.Unloaded += Unsubscribe;
            }

            // Both lambdas read the static _window when they run, so they act on the window the
            // latest default call created.
            return new DialogHelper(() => _window.ShowDialog(), () => _window.Close());
        }

        /// <summary>
        /// Detaches through the static _window rather than sender, so it relies on that field still
        /// holding the unloading window.
        /// </summary>
        private static void Unsubscribe(object sender, RoutedEventArgs e)
        {
            _window.Loaded -= CenterByDefault;
            _window.Unloaded -= Unsubscribe;
            _window.SizeChanged -= CenterByDefault;
        }

        /// <summary>
        /// Centres the dialog over the main window, shifts it by the notification's offsets, and
        /// clamps it so it never starts left of or above the main window's origin. Example: main
        /// window at (100, 50) sized 1000×800, dialog 400×300, zero offsets: left = 100 + 300 =
        /// 400, top = 50 + 250 = 300. A left offset of −500 gives −100, which is clamped to 100.
        /// </summary>
        private static void CenterByDefault(object sender, RoutedEventArgs e)
        {
            var mainWnd = Application.Current.MainWindow;
            var mainOrigin = GetMainWindowOrigin(mainWnd);
            var windowLeft = mainOrigin.X + (mainWnd.ActualWidth - _window.ActualWidth)/2 + _notification.LeftOffset;
            var windowTop = mainOrigin.Y + (mainWnd.ActualHeight - _window.ActualHeight) / 2 + _notification.TopOffset;
            _window.Left = windowLeft < mainOrigin.X ? mainOrigin.X : windowLeft;
            _window.Top = windowTop < mainOrigin.Y ? mainOrigin.Y : windowTop;

            // Recomputed on every load and resize, so the height cap follows the main window's
            // current height.
            _window.MaxHeight = mainWnd.ActualHeight - 20;
        }

        /// <summary>
        /// When the main window is maximized, WPF's Left and Top report the restore position, not
        /// the on-screen one. The origin is then taken from PointToScreen in device pixels and
        /// converted back to device-independent units through TransformFromDevice. Without a
        /// composition target the device-pixel point is returned as is.
        /// </summary>
        private static Point GetMainWindowOrigin(Window mainWnd)
        {
            if (mainWnd.WindowState != WindowState.Maximized)
            {
                return new Point(mainWnd.Left, mainWnd.Top);
            }

            var origin = mainWnd.PointToScreen(new Point(0, 0));
            var source = PresentationSource.FromVisual(mainWnd);
            return source?.CompositionTarget != null
                ? source.CompositionTarget.TransformFromDevice.Transform(origin)
                : origin;
        }
    }
}
