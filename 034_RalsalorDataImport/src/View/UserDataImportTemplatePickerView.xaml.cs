/*
 * Code-behind for the import template picker dialog that exposes its DataContext as the modal view
 * model. Setting a value that is not an IUserDataImportTemplatePickerViewModel stores null, and
 * the getter returns null for any other DataContext.
 */
using Ralsalor.Core.Interaction;
using Ralsalor.DataImport.ViewModels;
using System.Windows.Controls;

namespace Ralsalor.DataImport.View
{
    /// <summary>
    /// Interaction logic for UserDataImportTemplatePickerView.xaml
    /// </summary>
    public partial class UserDataImportTemplatePickerView : UserControl, IUserDataImportTemplatePickerView
    {
        public UserDataImportTemplatePickerView()
        {
            InitializeComponent();
        }

        #region View Model Property

        public IModalDialogViewModel ViewModel
        {
            get => DataContext as IUserDataImportTemplatePickerViewModel;
            set => DataContext = value as IUserDataImportTemplatePickerViewModel;
        }

        #endregion
    }
}
