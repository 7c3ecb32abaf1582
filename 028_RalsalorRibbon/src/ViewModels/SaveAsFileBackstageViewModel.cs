using Prism.Commands;
using Ralsalor.Core;
using Ralsalor.Core.Services;
using Ralsalor.Ribbon.Properties;
using Ralsalor.Ribbon.ViewModels.FileBrowser;

namespace Ralsalor.Ribbon.ViewModels
{
    /// <summary>
    /// Save as page of the backstage: the browsers to pick a place (folders, cloud, system dialog)
    /// and the document's save as command.
    /// </summary>
    public class SaveAsFileBackstageViewModel : FileBrowserBackstageViewModelBase, ISaveAsFileBackstageViewModel
    {
        public SaveAsFileBackstageViewModel(ISaveFileBrowserViewModel[] fileBrowsers, ISaveDocumentService saveDocumentService)
            : base(fileBrowsers)
        {
            SaveAsCommand = saveDocumentService.SaveAsCommand;
        }

        public override byte Priority => BackstageItemsPriority.ItemSaveAs;
        public override string Header => Resources.SaveAs;

        public DelegateCommand<string> SaveAsCommand { get; }
    }
}
