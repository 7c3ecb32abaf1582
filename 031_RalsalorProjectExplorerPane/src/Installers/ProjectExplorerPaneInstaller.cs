/*
 * Unity extension that registers the explorer pane's services and the persistence stack behind the
 * facade.
 */
using Unity;

namespace Ralsalor.ProjectExplorerPane.Installers
{
	public class ProjectExplorerPaneInstaller : Unity.Extension.UnityContainerExtension
	{
		protected override void Initialize()
		{
			Container.RegisterType<Core.Services.IUnsavedChangesService, Service.UnsavedChangesService>(new Unity.Lifetime.ContainerControlledLifetimeManager());
			// Transient registration gives each resolve a new facade, but every facade shares the
			// singleton storage registered below.
			Container.RegisterType<Business.Helpers.IProjectDatabaseFacade, Helpers.ProjectDatabaseFacade>();

			Container.RegisterSingleton<Business.Service.Connections.IConnectionDataStorage, Business.Service.Connections.ConnectionDataStorage>();
			// Registered under a name because Unity fills an IProjectDatabaseConnector[]
			// dependency, like the facade's constructor array, only from named registrations.
			Container.RegisterType<Business.Service.Connections.IProjectDatabaseConnector,
				Business.Service.Connections.SqliteProjectDatabaseConnector>(Business.Service.Connections.SqliteProjectDatabaseConnector.Name);
		}
	}
}
