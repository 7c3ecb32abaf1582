/*
 * A user control with a popup menu that a button opens and closes, plus a bindable ItemsSource.
 * While the control is loaded, it listens to the main window's PreviewMouseDown and records
 * whether the popup was open before a click is handled. The button handler uses that record to
 * decide between closing and toggling. It subscribes only if a main window exists at load time.
 */
namespace Ralsalor.CompositePresentation.Views
{
    using System.Collections;
    using System.Windows;
    using System.Windows.Input;

    public partial class MediaSelectorView : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Holds the popup's IsOpen state as it was at the latest mouse-down anywhere in the main
        /// window.
        /// </summary>
        private bool wasPopupOpen;
        public static readonly DependencyProperty ItemsSourceProperty = DependencyProperty.Register(
            y.jt(22377), 
            typeof(IEnumerable), 
            typeof(MediaSelectorView), 
            new PropertyMetadata(null)
            );
        
        public MediaSelectorView()
        {
            this.InitializeComponent();
            this.Loaded += this.OnLoaded;
            this.Unloaded += this.OnUnloaded;
        }
        
        private void OnUnloaded(object sender, RoutedEventArgs e)
        {
            if (System.Windows.Application.Current.MainWindow == null) { return; }
            System.Windows.Application.Current.MainWindow.PreviewMouseDown -= this.OnMainWindowPreviewMouseDown;
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            if (System.Windows.Application.Current.MainWindow == null) { return; }
            System.Windows.Application.Current.MainWindow.PreviewMouseDown += this.OnMainWindowPreviewMouseDown;
        }

        private void OnMainWindowPreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // PreviewMouseDown tunnels from the window, so this runs before the button's Click and
            // sees the earlier popup state.
            this.wasPopupOpen = this.PopupMenu.IsOpen;
        }

        private void OnOpenPopupButtonClick(object sender, RoutedEventArgs e)
        {
            // Example: the popup is open and the button is clicked. The mouse-down records true,
            // so the popup is closed here instead of being toggled.
            if (this.wasPopupOpen)
            {
                this.PopupMenu.IsOpen = false;
                return;
            }
            
            this.PopupMenu.IsOpen = !this.PopupMenu.IsOpen;
        }

        public IEnumerable ItemsSource
        {
            get => (IEnumerable)this.GetValue(ItemsSourceProperty);
            set => this.SetValue(ItemsSourceProperty, value);
        }
    }
}
