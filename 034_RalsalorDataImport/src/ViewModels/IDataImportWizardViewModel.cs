/*
 * Modal wizard that holds its steps in a linked list and moves through them with Back, Next and
 * Finish. It can also load, unload or save user import templates, with the template name and save
 * visibility exposed as properties. The connection and navigator view models are supplied through
 * setter methods, not properties.
 */
using Ralsalor.Core.Interaction;
using Ralsalor.Core.Views;
using Ralsalor.DataImport.ViewModels.Context;
using Ralsalor.DataImport.ViewModels.Steps;
using Prism.Commands;
using System.Collections.Generic;
using System.Windows;

namespace Ralsalor.DataImport.ViewModels
{
    public interface IDataImportWizardViewModel : IModalDialogViewModel
    {
        DelegateCommand BackCommand { get; }
        DelegateCommand NextCommand { get; }

        DelegateCommand FinishCommand { get; }

        DelegateCommand LoadTemplateCommand { get; }

        DelegateCommand UnloadTemplateCommand { get; }

        DelegateCommand SaveTemplateCommand { get; }

        DelegateCommand SaveCommand { get; set; }

        DelegateCommand CancelSaveCommand { get; set; }
        Visibility FinishVisibility { get; }

        Visibility NextVisibility { get; }
        LinkedList<IDataImportStepViewModel> Steps { get; }
        void SetConnectionViewModel(IConnectionViewModel connectionViewModel);

        void SetNavigatorViewModel(INavigatorViewModelCore navigatorViewModel);
        /// <summary>
        /// The new modifier hides the base dialog's member of the same name with a step-typed
        /// version, so code that holds the base interface still sees the inherited member.
        /// </summary>
        new IDataImportStepViewModel CurrentStepViewModel { get; set; }

        bool IsSaveTemplateVisible { get; set; }
        string TemplateName { get; set; }
    }
}
