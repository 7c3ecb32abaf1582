/*
 * Share-file dialog view whose view model is assigned later and stored as its DataContext.
 */
using Ralsalor.Core.Interaction;
using Ralsalor.Ribbon.ViewModels;
using System.Windows.Controls;

namespace Ralsalor.Ribbon.Views
{
    public partial class ShareFileModalView : UserControl, IShareFileModalView
    {
        public ShareFileModalView()
        {
            this.InitializeComponent();
        }

        public IModalDialogViewModel ViewModel
        {
            get => this.DataContext as IShareFileModalViewModel;
            // Any value that is not an IShareFileModalViewModel sets DataContext to null.
            set => this.DataContext = value as IShareFileModalViewModel;
        }
    }
}
