/*
 * Excel-import new-document option whose steps sit in a linked list. CurrentStep is a
 * LinkedListNode, so its Previous and Next links reach the neighboring steps. It has previous and
 * next commands, visibility flags for them and for create, and a busy flag.
 */
using System.Collections.Generic;
using Prism.Commands;

namespace Ralsalor.Ribbon.ViewModels.NewDocument
{
    public interface INewDocumentWithExcelFileImportViewModel : INewDocumentOptionViewModel
    {
        LinkedListNode<INewDocumentWithExcelFileImportStepViewModel> CurrentStep { get; }

        DelegateCommand GoToPreviousStepCommand { get; }
        DelegateCommand GoToNextStepCommand { get; }

        bool IsBusy { get; set; }
        bool IsGoToNextStepCommandVisible { get; set; }
        bool IsGoToPreviousStepCommandVisible { get; set; }

        bool IsCreateNewDocumentCommandVisible { get; set; }
    }
}
