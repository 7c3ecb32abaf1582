/*
 * Two-step command: SetCommandParameters supplies the marking document, then parameterless Execute
 * removes it.
 */
using Ralsalor.Domain.Entities;

namespace Ralsalor.ProjectExplorerPane.Command
{
    public interface IRemoveDocument
    {
        void SetCommandParameters(IMarkingDocument markingDocument);
        void Execute();
    }
}
