/*
 * Creates a new document from a NewDocumentRequest; the returned task yields a bool.
 */
namespace Ralsalor.Business.Command {
    using System.Threading.Tasks;
    using Service;

    public interface ICreateNewDocument
    {
        Task<bool> Execute(NewDocumentRequest documentRequest);
    }
}
