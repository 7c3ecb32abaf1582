using Ralsalor.Business.Command;
using Ralsalor.Business.Service;
using Ralsalor.Core;
using System;

namespace Ralsalor.ProjectExplorerPane.Service
{
    /// <summary>
    /// Connects the create document commands in a facade.
    /// </summary>
    /// <seealso cref="Ralsalor.Business.Service.ICreateDocumentCommandsFacade" />
    public class CreateDocumentCommandsFacade : ICreateDocumentCommandsFacade
    {
        /// <summary>
        /// Each factory is stored rather than its result, so every call below gets whatever
        /// instance the factory returns, and no command object is shared between calls.
        /// </summary>
        private readonly Func<ICreateNewDocument> _createCreateNewDocument;
        private readonly Func<IDuplicateDocument> _createDuplicateDocument;
        private readonly Func<IRemoveDocument> _createRemoveDocument;

        /// <summary>
        /// Initializes a new instance of the <see cref="CreateDocumentCommandsFacade"/> class.
        /// </summary>
        /// <param name="createCreateNewDocument">The create create new document.</param>
        /// <param name="createDuplicateDocument">The create duplicate document.</param>
        /// <param name="createRemoveDocument">The create remove document.</param>
        public CreateDocumentCommandsFacade(Func<ICreateNewDocument> createCreateNewDocument,
            Func<IDuplicateDocument> createDuplicateDocument, Func<IRemoveDocument> createRemoveDocument)
        {
            _createCreateNewDocument = createCreateNewDocument;
            _createDuplicateDocument = createDuplicateDocument;
            _createRemoveDocument = createRemoveDocument;
        }

        /// <summary>
        /// Removes the document.
        /// </summary>
        /// <returns></returns>
        public IRemoveDocument RemoveDocument()
        {
            // Runs the factory on every call; callers configure the returned command with its
            // parameters before executing it.
            return _createRemoveDocument();
        }

        /// <summary>
        /// Duplicates the document.
        /// </summary>
        /// <returns></returns>
        public IDuplicateDocument DuplicateDocument()
        {
            return _createDuplicateDocument();
        }

        /// <summary>
        /// Creates the new document.
        /// </summary>
        /// <returns></returns>
        public ICreateNewDocument CreateNewDocument()
        {
            // A new command on each call keeps one document's request from leaking into the next.
            return _createCreateNewDocument();
        }
    }
}
