/*
 * One step of the Excel import option, numbered by a byte StepNumber and holding an
 * IExcelFileImportContext. It declares the context hooks UpdateContext and UpdateFromContext, a
 * bool Validate, Reset, and Initialize taking the media list.
 */
using System.Collections.Generic;
using Ralsalor.Domain.Entities.AppSettings;
using Ralsalor.Ribbon.Models;
using Prism.Commands;

namespace Ralsalor.Ribbon.ViewModels.NewDocument
{
    public interface INewDocumentWithExcelFileImportStepViewModel
    {
        bool IsActive { get; set; }

        bool IsBusy { get; set; }

        byte StepNumber { get; }

        string Title { get; }

        string Description { get; }

        IExcelFileImportContext DataImportContext { get; set; }

        void UpdateContext();
        void UpdateFromContext();

        void Reset();

        bool Validate();

        void Initialize(IList<IMedia> medias);
    }
}
