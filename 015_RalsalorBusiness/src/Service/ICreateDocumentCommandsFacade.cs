/*
 * Hands out command objects for removing, duplicating and creating documents, with one factory
 * method for each.
 */
using Ralsalor.Business.Command;
using Ralsalor.Business.Model;
using Ralsalor.Domain.Entities;

namespace Ralsalor.Business.Service
{
    public interface ICreateDocumentCommandsFacade
    {
        IRemoveDocument RemoveDocument();

        IDuplicateDocument DuplicateDocument();
        ICreateNewDocument CreateNewDocument();
    }
}
