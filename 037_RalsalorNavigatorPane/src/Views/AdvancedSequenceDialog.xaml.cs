using System.Windows.Controls;
using System.Windows.Input;
using Ralsalor.Core.Interaction;
using Ralsalor.Core.ViewModels;
using Ralsalor.NavigatorPane.ViewModels;

namespace Ralsalor.NavigatorPane.Views
{
    /// <summary>
    /// Dialog of the advanced sequence designer. A double click on an available part adds a copy
    /// of it to the edited expression.
    /// </summary>
    public partial class AdvancedSequenceDialog : UserControl, IAdvancedSequenceDialogView
    {
        public AdvancedSequenceDialog()
        {
            InitializeComponent();
        }

        public IModalDialogViewModel ViewModel
        {
            get => DataContext as IModalDialogViewModel;
            set => DataContext = value;
        }

        private void AvailablePartsListMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (AvailablePartsList.SelectedItem is ISequencePartViewModel part && DataContext is IAdvancedSequenceViewModel viewModel)
            {
                viewModel.NewSequenceParts.Add(part.Copy());
            }
        }
    }
}
