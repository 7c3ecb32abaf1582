/*
 * Declares a disposable session manager that can retarget itself to another database by name.
 */
using Norbeza.Database.Core;
using System;

namespace Ralsalor.Database
{
    public interface ISwitchableDatabaseSessionManager : ISessionManager, IDisposable
    {
        void SwitchDatabase(string databaseName);
    }
}
