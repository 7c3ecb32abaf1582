/*
 * Sends project and marker-set persistence to whichever injected connector supports the active
 * connection type. Most methods read that type from the shared connection data storage at the
 * moment of the call, so replacing the stored connection data switches the target connector on the
 * next call. The SaveMarkerSetAsync overload that takes connection data and CreateNewProject use
 * the caller's data instead. Each lookup uses Single, so it throws InvalidOperationException when
 * no connector, or more than one, reports support for the type.
 */
using Ralsalor.Business.Helpers;
using Ralsalor.Business.Model.Connection;
using Ralsalor.Business.Service.Connections;
using Ralsalor.Domain.Entities;
using System.Linq;
using System.Threading.Tasks;

namespace Ralsalor.ProjectExplorerPane.Helpers
{
	public class ProjectDatabaseFacade : IProjectDatabaseFacade
	{
		private readonly IConnectionDataStorage connectionDataStorage;
		private readonly IProjectDatabaseConnector[] projectDatabaseConnectors;

		public ProjectDatabaseFacade(IConnectionDataStorage connectionDataStorage, IProjectDatabaseConnector[] projectDatabaseConnectors)
		{
			this.connectionDataStorage = connectionDataStorage;
			this.projectDatabaseConnectors = projectDatabaseConnectors;
		}

		public async Task<bool> SaveMarkerSetAsync(IMarkingDocument markingDocument)
		{
			// Forwards to the overload below, using the connection data currently held in storage.
			return await this.SaveMarkerSetAsync(markingDocument, this.connectionDataStorage.ConnectionData);
		}

		public async Task<bool> SaveMarkerSetAsync(IMarkingDocument markingDocument, IConnectionData connectionData)
		{
			ConnectionType connectionType = connectionData.Type;
			// For example, if the type is SQLite and only the SQLite connector returns true from
			// IsSupported, that connector performs the save and its bool is returned unchanged.
			return await this.projectDatabaseConnectors.Single(e => e.IsSupported(connectionType)).SaveMarkerSetAsync(markingDocument);
		}

		public async Task<bool> SaveDataAsync(IMarkingDocument markingDocument, IProject project)
		{
			ConnectionType connectionType = this.connectionDataStorage.ConnectionData.Type;
			return await this.projectDatabaseConnectors.Single(e => e.IsSupported(connectionType)).SaveDataAsync(markingDocument, project);
		}

		public async Task DeleteMarkerSetAsync(IMarkingDocument markingDocument)
		{
			ConnectionType connectionType = this.connectionDataStorage.ConnectionData.Type;
			await this.projectDatabaseConnectors.Single(e => e.IsSupported(connectionType)).DeleteMarkerSet(markingDocument);
		}

		public async Task<bool> SaveProjectAsync(IProject project)
		{
			ConnectionType connectionType = this.connectionDataStorage.ConnectionData.Type;
			return await this.projectDatabaseConnectors.Single(e => e.IsSupported(connectionType)).SaveProjectAsync(project);
		}

		public bool IsLongRunningSave(bool hasUnsavedChanges)
		{
			ConnectionType connectionType = this.connectionDataStorage.ConnectionData.Type;
			return this.projectDatabaseConnectors.Single(e => e.IsSupported(connectionType))
			.IsLongRunningSave(hasUnsavedChanges);
		}

		public bool IsQuietSave()
		{
			ConnectionType connectionType = this.connectionDataStorage.ConnectionData.Type;
			// Unlike the other queries, the connector receives the full stored connection data
			// here, not just its type.
			return this.projectDatabaseConnectors.Single(e => e.IsSupported(connectionType))
			.IsQuietSave(this.connectionDataStorage.ConnectionData);
		}

		public bool IsBackstageSaveAsRequired()
		{
			ConnectionType connectionType = this.connectionDataStorage.ConnectionData.Type;
			return this.projectDatabaseConnectors.Single(e => e.IsSupported(connectionType))
				.IsBackstageSaveAsRequired;
		}

		/// <summary>
		/// Only the file path from the given connection data is passed on, and the shared storage
		/// is not updated here.
		/// </summary>
		public async Task CreateNewProject(IConnectionData connectionData, IProject project)
		{
			ConnectionType connectionType = connectionData.Type;
			await this.projectDatabaseConnectors.Single(e => e.IsSupported(connectionType))
				.CreateNewProject(connectionData.FilePath, project);
		}
	}


}
