/*
 * Shows the marker inversion settings, and its DataContext is the view model that the dialog
 * service hands in through ViewModel.
 */
using System.Windows.Controls;
using Ralsalor.Core.Interaction;

namespace Ralsalor.NavigatorPane.Views
{
    /// <summary>
    /// Dialog with the settings of marker content inversion.
    /// </summary>
    public partial class MarkerInversionSettingsDialog : UserControl, IMarkerInversionSettingsDialogView
    {
        public MarkerInversionSettingsDialog()
        {
            InitializeComponent();
        }

        public IModalDialogViewModel ViewModel
        {
            get => DataContext as IModalDialogViewModel;
            set => DataContext = value;
        }
    }
}
