/*
 * Command contract that creates a document from a request and returns a boolean result.
 */
using Ralsalor.Business.Service;

namespace Ralsalor.ProjectExplorerPane.Command
{
    public interface ICreateNewDocument
    {
        bool Execute(NewDocumentRequest documentRequest);
    }
}
