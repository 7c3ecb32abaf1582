/*
 * Creates a new document asynchronously from a request. It also exposes commands to open the
 * backstage and to remove or duplicate a document.
 */
using Prism.Commands;
using System.Threading.Tasks;

namespace Ralsalor.Business.Service
{
    public interface ICreateDocumentService
    {
        Task CreateNewDocument(NewDocumentRequest newDocumentRequest);
        DelegateCommand OpenBackstageCommand { get; }
        DelegateCommand RemoveDocumentCommand { get; }
        DelegateCommand DuplicateDocumentCommand { get; }
    }
}
