/*
 * Exposes the save document service's own save command as a backstage item that closes the
 * backstage when clicked and cannot be selected.
 */
using Prism.Commands;
using Ralsalor.Core;
using Ralsalor.Core.Services;
using Ralsalor.Ribbon.Properties;

namespace Ralsalor.Ribbon.ViewModels
{
    /// <summary>
    /// Backstage entry that runs the document save command and closes the backstage.
    /// </summary>
    public class SaveFileBackstageViewModel : ISaveFileBackstageViewModel
    {
        public SaveFileBackstageViewModel(ISaveDocumentService saveDocumentService)
        {
            // The service's command instance is exposed as is, so this item adds no logic of its
            // own to the save.
            Command = saveDocumentService.SaveCommand;
        }

        public byte Priority => BackstageItemsPriority.ItemSave;
        public bool CloseOnClick => true;
        public DelegateCommand Command { get; }
        public string Header => Resources.Save;
        public bool IsSelectable => false;
        public bool IsGroupSeparator => false;
    }
}
