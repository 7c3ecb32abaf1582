/*
 * New-document backstage item holding the selected option and a command that takes the option view
 * model to select.
 */
using Ralsalor.Core.ViewModels;
using Prism.Commands;

namespace Ralsalor.Ribbon.ViewModels.NewDocument
{
    public interface INewDocumentBackstageViewModel : IRibbonBackstageItemViewModel
    {
        INewDocumentOptionViewModel SelectedChild { get; set; }
        DelegateCommand<INewDocumentOptionViewModel> SelectOptionCommand { get; }
    }
}
