/*
 * Code-behind for the data import wizard dialog that exposes its DataContext as the modal view
 * model. Setting a value that is not an IDataImportWizardViewModel stores null, and the getter
 * returns null for any other DataContext.
 */
using Ralsalor.Core.Interaction;
using Ralsalor.DataImport.ViewModels;
using System.Windows.Controls;

namespace Ralsalor.DataImport.View
{
    /// <summary>
    /// Interaction logic for DataImportWizardView.xaml
    /// </summary>
    public partial class DataImportWizardView : UserControl, IDataImportWizardView
    {
        public DataImportWizardView()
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
