/*
 * Backstage Close item that wraps the close-project service's command. Its own command takes its
 * can-execute state from that command and is refreshed whenever that command raises
 * CanExecuteChanged. On execute it first sets CloseOnClick from whether a save-as is required,
 * then runs the close.
 */
using System;
using Ralsalor.Business.Helpers;
using Ralsalor.Business.Service;
using Ralsalor.Core;
using Ralsalor.Core.ViewModels;
using Prism.Commands;
using Prism.Mvvm;

namespace Ralsalor.Ribbon.ViewModels
{
    public class CloseProjectBackstageViewModel : BindableBase, ICloseProjectBackstageViewModel
    {
        #region Private Fields Declaration
        private readonly IProjectDatabaseFacade _projectDatabaseFacade;
        private readonly ICloseProjectService _closeProjectService;
        private bool _closeOnClick;
        private readonly DelegateCommand _command;
        private readonly string _header;
        private readonly bool _isSelectable;
        private readonly bool _isGroupSeparator;

        #endregion

        #region Public Properties 

        public byte Priority => BackstageItemsPriority.ItemClose;
        public bool CloseOnClick
        {
            get => _closeOnClick;
            // Raises PropertyChanged only on a real change, so repeated equal assignments stay
            // silent.
            private set
            {
                if(value == _closeOnClick)
                    return;
                _closeOnClick = value;
                RaisePropertyChanged(nameof(CloseOnClick));
            }
        }
        public DelegateCommand Command => _command;
        public string Header => _header;
        public bool IsSelectable => _isSelectable;
        public bool IsGroupSeparator => _isGroupSeparator;
        
        #endregion
        
        public CloseProjectBackstageViewModel(ICloseProjectService closeProjectService, 
            IProjectDatabaseFacade projectDatabaseFacade) 
        {
            _closeProjectService = closeProjectService;
            _projectDatabaseFacade = projectDatabaseFacade;
            _command = new DelegateCommand(ExecuteCommands, CanExecuteCommands);
            // Without this forwarding, the Close button would keep a stale enabled state whenever
            // the service's command changes its can-execute state.
            _closeProjectService.CloseProjectCommand.CanExecuteChanged += CloseProjectCommandOnCanExecuteChanged;
            // Starts true; the field starts false, so this first assignment raises
            // PropertyChanged.
            CloseOnClick = true;
            _header = Properties.Resources.Close;
            _isSelectable = false;
            _isGroupSeparator = false;
        }

        #region Private members

        private bool CanExecuteCommands()
        {
            return _closeProjectService.CloseProjectCommand.CanExecute();
        }

        private void ExecuteCommands()
        {
            // Set before Execute so CloseOnClick already reflects this click: false when the
            // project still needs a save-as, true otherwise.
            CloseOnClick = !_projectDatabaseFacade.IsBackstageSaveAsRequired();
            _closeProjectService.CloseProjectCommand.Execute();
        }

        private void CloseProjectCommandOnCanExecuteChanged(object sender, EventArgs e)
        {
            // Makes bound controls query CanExecuteCommands again, which reads the service
            // command's current state.
            _command.RaiseCanExecuteChanged();
        }

        #endregion

    }
}
