/*
 * Holds shell state: an enabled flag, busy text, flags for whether the backstage and license info
 * are open, the selected backstage item, interactions, contextual ribbon groups and the opened
 * projects. It also takes an action to run on a forced close.
 */
using Ralsalor.Core.Interaction;
using Ralsalor.Core.ViewModels;
using Ralsalor.Domain.Entities;
using System;
using System.Collections.ObjectModel;

namespace Ralsalor.Business.Views
{
    /// <summary>
    /// CLSCompliant(false) marks this interface as not CLS-compliant, so its members are not
    /// checked against CLS rules.
    /// </summary>
    [CLSCompliant(false)]
    public interface IShellViewModel
    {
        bool IsEnabled { get; set; }
        string BusyContent { get; set; }
        bool IsBackstageOpen { get; set; }
        bool IsLicenseInfoOpened { get; set; }
        IRibbonBackstageItemViewModel SelectedItem { get; set; }
        IInteractionViewModel Interactions { get; }
        ObservableCollection<IRibbonContextualGroupViewModel> ContextualGroups { get; set; }
        ObservableCollection<IProject> OpenedProject { get; set; }

        void SetForceCloseAction(Action action);
    }
}
