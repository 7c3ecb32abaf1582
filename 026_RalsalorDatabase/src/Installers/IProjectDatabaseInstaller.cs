/*
 * Declares a Unity container extension configured fluently with one connection string key.
 */
using Unity.Extension;

namespace Ralsalor.Database.Installers
{
    public interface IProjectDatabaseInstaller : IUnityContainerExtensionConfigurator
    {
        IProjectDatabaseInstaller WithConnectionStringKey(string connectionStringKey);
    }
}
