/*
 * Code-behind for the Winsign import dialog, which binds to the same IDataImportWizardViewModel
 * type as the general wizard. A value of another type is stored as null, and the getter returns
 * null for any other DataContext.
 */
using Ralsalor.Core.Interaction;
using Ralsalor.DataImport.ViewModels;
using System.Windows.Controls;

namespace Ralsalor.DataImport.View
{
    /// <summary>
    /// Interaction logic for WinsignImportWizardView.xaml
    /// </summary>
    public partial class WinsignImportWizardView : UserControl, IWinsignImportWizardView
    {
        public WinsignImportWizardView()
        {
            InitializeComponent();
        }

        #region Main View Model property

        public IModalDialogViewModel ViewModel
        {
            get => this.DataContext as IDataImportWizardViewModel;
            set => this.DataContext = value as IDataImportWizardViewModel;
        }

        #endregion
    }
}
