/*
 * Code-behind for a popup that exposes a bindable LicenseCommand dependency property, which the
 * markup can use, and closes itself from a close handler.
 */
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace Ralsalor.Core.Views
{
    /// <summary>
    ///     Interaction logic for LicenseInfoPopup.xaml
    /// </summary>
    public partial class LicenseInfoPopup : Popup
    {
        /// <summary>
        /// Has no default command; the value is null until the property is bound or set.
        /// </summary>
        public static readonly DependencyProperty LicenseCommandProperty =
            DependencyProperty.Register(nameof(LicenseCommand), typeof(ICommand), typeof(LicenseInfoPopup),
                                        new PropertyMetadata(null));

        public LicenseInfoPopup()
        {
            InitializeComponent();
        }

        public ICommand LicenseCommand
        {
            get => (ICommand)GetValue(LicenseCommandProperty);
            set => SetValue(LicenseCommandProperty, value);
        }

        private void OnClose(object sender, RoutedEventArgs e)
        {
            IsOpen = false;
        }
    }
}
