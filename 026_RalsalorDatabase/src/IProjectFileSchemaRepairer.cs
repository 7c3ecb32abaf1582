/*
 * Declares a named check-and-repair step that works through a caller-supplied session manager and
 * says whether confirmation is needed.
 */
using Norbeza.Database.Core;

namespace Ralsalor.Database
{
    public interface IProjectFileSchemaRepairer
    {
        string Name { get; }
        bool IsConfirmationNeeded { get; }
        void Repair(ISessionManager sessionManager);
        bool Check(ISessionManager sessionManager);
    }
}
