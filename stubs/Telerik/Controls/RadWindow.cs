// Stand-in for Telerik UI for WPF (RadWindow), written from the project's callers (part 012's
// dialog windows and OpenModalDialogAction): a content control that shows itself in a window of
// its own, with the header, placement, size and owner the callers set.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using Telerik.Windows.Controls.Navigation;

namespace Telerik.Windows.Controls.Navigation
{
    /// <summary>
    /// The window a RadWindow is shown in.
    /// </summary>
    public class WindowHost : Window
    {
        internal WindowHost(RadWindow radWindow)
        {
            RadWindow = radWindow;
            Content = radWindow;
        }

        public RadWindow RadWindow { get; }
    }
}

namespace Telerik.Windows.Controls
{
    public class RadWindow : ContentControl
    {
        public static readonly DependencyProperty HeaderProperty = DependencyProperty.Register(
            nameof(Header), typeof(object), typeof(RadWindow), new PropertyMetadata(null, OnHostPropertyChanged));

        public static readonly DependencyProperty WindowStartupLocationProperty = DependencyProperty.Register(
            nameof(WindowStartupLocation), typeof(WindowStartupLocation), typeof(RadWindow), new PropertyMetadata(WindowStartupLocation.Manual));

        public static readonly DependencyProperty LeftProperty = DependencyProperty.Register(
            nameof(Left), typeof(double), typeof(RadWindow), new PropertyMetadata(0d, OnPositionChanged));

        public static readonly DependencyProperty TopProperty = DependencyProperty.Register(
            nameof(Top), typeof(double), typeof(RadWindow), new PropertyMetadata(0d, OnPositionChanged));

        public static readonly DependencyProperty ResizeModeProperty = DependencyProperty.Register(
            nameof(ResizeMode), typeof(ResizeMode), typeof(RadWindow), new PropertyMetadata(ResizeMode.CanResize, OnHostPropertyChanged));

        public static readonly DependencyProperty SizeToContentProperty = DependencyProperty.Register(
            nameof(SizeToContent), typeof(bool), typeof(RadWindow), new PropertyMetadata(false));

        private WindowHost _host;

        public object Header
        {
            get => GetValue(HeaderProperty);
            set => SetValue(HeaderProperty, value);
        }

        public WindowStartupLocation WindowStartupLocation
        {
            get => (WindowStartupLocation)GetValue(WindowStartupLocationProperty);
            set => SetValue(WindowStartupLocationProperty, value);
        }

        public double Left
        {
            get => (double)GetValue(LeftProperty);
            set => SetValue(LeftProperty, value);
        }

        public double Top
        {
            get => (double)GetValue(TopProperty);
            set => SetValue(TopProperty, value);
        }

        public ResizeMode ResizeMode
        {
            get => (ResizeMode)GetValue(ResizeModeProperty);
            set => SetValue(ResizeModeProperty, value);
        }

        /// <summary>
        /// The host window always fits the RadWindow; without SizeToContent the RadWindow's own
        /// Width and Height give that size.
        /// </summary>
        public bool SizeToContent
        {
            get => (bool)GetValue(SizeToContentProperty);
            set => SetValue(SizeToContentProperty, value);
        }

        /// <summary>
        /// The window (or other control) the window belongs to; a shown Window becomes the owner of
        /// the host window.
        /// </summary>
        public ContentControl Owner { get; set; }

        public void Show()
        {
            CreateHost().Show();
        }

        public bool? ShowDialog()
        {
            return CreateHost().ShowDialog();
        }

        /// <summary>
        /// Closing goes only through the host window and reaches subclasses through OnClosed; this
        /// stub has no public PreviewClosed or Closed event, unlike RadWindow.
        /// </summary>
        public void Close()
        {
            _host?.Close();
        }

        /// <summary>
        /// Called after the window has closed.
        /// </summary>
        protected virtual void OnClosed()
        {
        }

        private WindowHost CreateHost()
        {
            if (_host != null)
            {
                return _host;
            }

            var host = new WindowHost(this);
            if (Owner is Window owner && owner != host && new WindowInteropHelper(owner).Handle != IntPtr.Zero)
            {
                host.Owner = owner;
            }
            host.WindowStartupLocation = WindowStartupLocation == WindowStartupLocation.CenterOwner && host.Owner == null
                ? WindowStartupLocation.CenterScreen
                : WindowStartupLocation;
            host.Closed += (sender, args) =>
            {
                _host = null;
                host.Content = null;
                OnClosed();
            };
            _host = host;
            host.SizeToContent = System.Windows.SizeToContent.WidthAndHeight;
            if (host.WindowStartupLocation == WindowStartupLocation.Manual)
            {
                host.Left = Left;
                host.Top = Top;
            }
            ApplyToHost();
            return host;
        }

        private static void OnHostPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((RadWindow)d).ApplyToHost();
        }

        private void ApplyToHost()
        {
            if (_host == null)
            {
                return;
            }
            // Header reaches the host only as text through ToString, so a header that is an
            // element or other object shows its ToString result; RadWindow presents Header as
            // content in its own title bar.
            _host.Title = Header?.ToString() ?? string.Empty;
            _host.ResizeMode = ResizeMode;
        }

        private static void OnPositionChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var host = ((RadWindow)d)._host;
            if (host == null)
            {
                return;
            }
            host.Left = ((RadWindow)d).Left;
            host.Top = ((RadWindow)d).Top;
        }
    }
}
