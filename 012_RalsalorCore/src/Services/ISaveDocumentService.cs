using System.Threading.Tasks;
using Ralsalor.Domain.Entities;
using Prism.Commands;

namespace Ralsalor.Core.Services
{
    /// <summary>
    /// Saving contract shared by the ribbon commands and the close prompts, covering normal, quiet
    /// and save-as paths.
    /// </summary>
    public interface ISaveDocumentService
    {
        DelegateCommand SaveCommand { get; }

        DelegateCommand<string> SaveAsCommand { get; }

        void AddAndSaveLogToDocument(IMarkingDocument document, LogAction logAction);

        /// <summary>
        /// Returns false when the save did not complete, so callers such as close prompts can abort
        /// the close.
        /// </summary>
        Task<bool> SaveMarkingDocument();

        Task<bool> SaveQuietMarkingDocument();

        void DiscardMarkingDocumentChanges();

        /// <summary>
        /// Returns false when the project file could not be written, so callers report no Save As.
        /// </summary>
        bool SaveAsFile(string fileName);

        void ShowSaveError();

        /// <summary>
        /// Brings the given document up to the editor's current state before it is written; the
        /// result tells whether that succeeded.
        /// </summary>
        bool UpdateDocumentToCurrentState(IMarkingDocument doc);

        /// <summary>
        /// Lets callers decide, from whether there are unsaved changes, if a save will take long
        /// enough to need busy feedback.
        /// </summary>
        bool IsLongRunningSave(bool hasUnsavedChanges);

        bool IsQuietSave();

        bool IsBackstageSaveAsRequired();
    }
}
