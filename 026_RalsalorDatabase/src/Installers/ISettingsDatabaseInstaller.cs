/*
 * Declares a Unity container extension configured fluently with two keys: one for the settings
 * store and one for the custom settings store.
 */
using Unity.Extension;

namespace Ralsalor.Database.Installers
{
    public interface ISettingsDatabaseInstaller : IUnityContainerExtensionConfigurator
    {
        ISettingsDatabaseInstaller WithConnectionStringKey(string connectionStringKey);
        ISettingsDatabaseInstaller WithCustomSettingsConnectionStringKey(string connectionStringKey);
    }
}
