/*
 * Two-step command: SetCommandParameters supplies the marking document, then parameterless Execute
 * duplicates it.
 */
using Ralsalor.Domain.Entities;

namespace Ralsalor.ProjectExplorerPane.Command
{
    public interface IDuplicateDocument
    {
        void SetCommandParameters(IMarkingDocument markingDocument);
        void Execute();
    }
}
