/*
 * Gives each fixture a new, uniquely named temp folder, builds separate Unity containers for the
 * project and the settings databases whose connection strings resolve to files in it, and deletes
 * the folder with its contents on Dispose.
 */
using System;
using System.IO;
using Norbeza.Database.Core;
using Norbeza.Infrastructure.Serializers;
using Ralsalor.Database.Installers;
using Unity;

namespace Ralsalor.Tests.P026
{
    /// <summary>
    /// A temp folder and the containers the program builds over it: the installers of 026, the
    /// serializer the program's start registers, and an aide in place of 015's (which reads
    /// app.config) that hands out connection strings to files in the folder.
    /// </summary>
    public sealed class DatabaseFixture : IDisposable
    {
        /// <summary>
        /// Keys handed to the settings installer; through Aide they become the file names
        /// AppSettings.db and CustomSettings.db.
        /// </summary>
        public const string AppSettingsKey = "AppSettings";
        public const string CustomSettingsKey = "CustomSettings";

        /// <summary>
        /// Format N gives 32 hex digits without hyphens, so every fixture has its own folder; this
        /// initializer runs before the constructor creates it.
        /// </summary>
        public string Folder { get; } = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));

        public DatabaseFixture()
        {
            Directory.CreateDirectory(Folder);
        }

        public IUnityContainer ProjectContainer()
        {
            var container = BaseContainer();
            var installer = new ProjectDatabaseInstaller();
            container.AddExtension(installer);
            installer.WithConnectionStringKey("Projects");
            return container;
        }

        public IUnityContainer SettingsContainer()
        {
            var container = BaseContainer();
            var installer = new SettingsDatabaseInstaller();
            container.AddExtension(installer);
            installer.WithConnectionStringKey(AppSettingsKey).WithCustomSettingsConnectionStringKey(CustomSettingsKey);
            return container;
        }

        /// <summary>
        /// Each call builds a new container with its own Aide, so no registrations are shared
        /// between containers.
        /// </summary>
        private IUnityContainer BaseContainer()
        {
            var container = new UnityContainer();
            container.RegisterInstance<ISQLiteSessionFactoryAide>(new Aide(Folder));
            container.RegisterSingleton<ISerializationMappings, SerializationMappings>();
            container.RegisterSingleton<ISerializer, Serializer>();
            return container;
        }

        public void Dispose()
        {
            // Deletes the folder and its database files recursively; Directory.Delete throws if a
            // file is still held open, so containers over the folder should be disposed first.
            Directory.Delete(Folder, true);
        }

        private class Aide : ISQLiteSessionFactoryAide
        {
            /// <summary>
            /// The key becomes the file name, e.g. "Projects" gives Data
            /// Source=|LocalApplicationData|/Projects.db; the token is left as written, and the
            /// folder is reported through GetSpecialFolderName.
            /// </summary>
            public string GetConnectionString(string key) => $"Data Source=|LocalApplicationData|/{key}.db";
            public string GetSpecialFolderName() => _folder;
            public bool IsFileReadOnly(string fileName) => false;
            private readonly string _folder;
            public Aide(string folder) { _folder = folder; }
        }
    }
}
