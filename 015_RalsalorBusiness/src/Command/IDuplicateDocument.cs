/*
 * A command that duplicates a marking document; parameters can be the document alone or the
 * document with a device.
 */
namespace Ralsalor.Business.Command {
    using Domain.Entities.AppSettings;
    using Domain.Entities;

    public interface IDuplicateDocument
    {
        void SetCommandParameters(IMarkingDocument markingDocument);
        void SetCommandParameters(IMarkingDocument markingDocument, IDevice device);
        void Execute();
    }
}
