/*
 * Gathers the navigator's clipboard and marker-removal commands behind one object: copy, cut and
 * paste come from the clipboard command service, and remove-selected comes from the marker
 * service.
 */
using Prism.Commands;
using Ralsalor.Business.Service;
using Ralsalor.Core.Services;

namespace Ralsalor.NavigatorPane.Facades
{
    public class NavigatorCommandsFacade : INavigatorCommandsFacade
    {
        private readonly DelegateCommand _copyCommand;
        private readonly DelegateCommand _pasteCommand;
        private readonly DelegateCommand _cutCommand;
        private readonly DelegateCommand _removeSelected;

        /// <summary>
        /// The command instances are read once here and the getters return those same instances, so
        /// a command later replaced on a service is not seen through this facade.
        /// </summary>
        public NavigatorCommandsFacade(IClipboardCommandService clipboardCommandService, IAddRemoveMarkerService addRemoveMarkerService)
        {
            _copyCommand = clipboardCommandService.CopyCommand;
            _cutCommand = clipboardCommandService.CutCommand;
            _pasteCommand = clipboardCommandService.PasteCommand;
            _removeSelected = addRemoveMarkerService.RemoveMarkerCommand;
        }

        public DelegateCommand CopyCommand
        {
            get { return _copyCommand; }
        }

        public DelegateCommand PasteCommand
        {
            get { return _pasteCommand; }
        }

        public DelegateCommand CutCommand
        {
            get { return _cutCommand; }
        }

        public DelegateCommand RemoveSelected
        {
            get { return _removeSelected; }
        }
    }
}
