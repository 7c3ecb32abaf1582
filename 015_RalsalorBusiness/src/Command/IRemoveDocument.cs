/*
 * A command that removes a marking document; the document is given through SetCommandParameters.
 */
namespace Ralsalor.Business.Command {
    using Domain.Entities;

    public interface IRemoveDocument
    {
        void SetCommandParameters(IMarkingDocument markingDocument);
        void Execute();
    }
}
