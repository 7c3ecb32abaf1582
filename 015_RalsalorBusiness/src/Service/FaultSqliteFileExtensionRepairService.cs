/*
 * Checks whether a database file saved under the .plabc extension holds a project the app can use,
 * and if so moves it to the .pmark extension. Validate reads the first project from the
 * repository, checks its version and then each document's printer and media, and returns the enum
 * result. Repair does not call Validate itself. It copies the file, points the connection data and
 * the database session at the copy, deletes the original, and updates the recent-files list
 * through AddRecentFile.
 */
using System;
using System.Linq;
using Microsoft.Data.Sqlite;
using Ralsalor.Business.Model;
using Ralsalor.Business.Model.Connection;
using Ralsalor.Core;
using Ralsalor.Core.Wrappers;
using Ralsalor.Database;
using Ralsalor.Database.Core.Files;
using Ralsalor.Database.Core.Services;
using Ralsalor.Domain.Entities;
using Ralsalor.Domain.Interfaces;
using Ralsalor.Domain.Interfaces.AppSettings;

namespace Ralsalor.Business.Service
{
    public class FaultSqliteFileExtensionRepairService : IFaultSqliteFileExtensionRepairService
    {
        private static readonly Version MinSupportedDbVersion = new Version(4, 1, 73);
        private const string ExtensionSqlite = ".pmark";
        private const string ExtensionSqliteFaul = ".plabc";

        private readonly IRecentFilesSettingsManager recentFilesSettingsManager;
        private readonly IProjectRepository projectRepository;
        private readonly ISwitchableDatabaseSessionManager switchableDatabaseSessionManager;
        private readonly IFileWrapper fileWrapper;
        private readonly IMediaRepository mediaRepository;

        public FaultSqliteFileExtensionRepairService(
            IProjectRepository projectRepository,
            ISwitchableDatabaseSessionManager switchableDatabaseSessionManager,
            IRecentFilesSettingsManager recentFilesSettingsManager,
            IFileWrapper fileWrapper,
            IMediaRepository mediaRepository)
        {
            this.recentFilesSettingsManager = recentFilesSettingsManager;
            this.projectRepository = projectRepository;
            this.switchableDatabaseSessionManager = switchableDatabaseSessionManager;
            this.fileWrapper = fileWrapper;
            this.mediaRepository = mediaRepository;
        }

        /// <summary>
        /// True when the major or minor number differs from 4.1 or the build is above 73. For
        /// example, 4.1.70 passes, while 4.1.74 and 4.2.0 fail, and a two-part "4.1" passes because
        /// its Build is -1.
        /// </summary>
        private static bool IsUnsupportedDbVersion(Version dbVersion)
        {
            return dbVersion.Major != MinSupportedDbVersion.Major ||
                   dbVersion.Minor != MinSupportedDbVersion.Minor ||
                   (dbVersion.Build > MinSupportedDbVersion.Build);
        }

        public SqliteConnectionDataValidatorResult Validate(IConnectionData connectionData)
        {
            // Paths without the .plabc ending need no repair and count as Success.
            if (string.IsNullOrEmpty(connectionData.FilePath) || !connectionData.FilePath.EndsWith(ExtensionSqliteFaul))
            {
                return SqliteConnectionDataValidatorResult.Success;
            }

            var project = projectRepository.GetAllFetch().FirstOrDefault();

            // A missing project, an unparsable version string or an out-of-range version also
            // yields Success, so the file keeps its old name.
            if (
                project == null || 
                !Version.TryParse(project.Version, out var dbVersion)
                || IsUnsupportedDbVersion(dbVersion))
            {
                return SqliteConnectionDataValidatorResult.Success;
            }

            var supportedPrinters = PrintersCodes.SupportedPrinters();
            
            // Any document whose printer is not supported, whose media is missing or not flagged
            // for Ralsalor, or whose media does not list that printer makes the whole file
            // Unsupported. A project with no documents falls through to
            // FileExtensionChangeRequired.
            foreach (var document in project.Documents)
            {
                if (!supportedPrinters.Contains(document.DeviceId))
                {
                    return SqliteConnectionDataValidatorResult.Unsupported;
                }

                var media = mediaRepository.GetById(document.MediaId);

                if (media == null || !media.SupportedApp.HasFlag(SupportedApp.Ralsalor))
                {
                    return SqliteConnectionDataValidatorResult.Unsupported;
                }

                if (media.Devices.All(e => e.Id != document.DeviceId))
                {
                    return SqliteConnectionDataValidatorResult.Unsupported;
                }
            }

            return SqliteConnectionDataValidatorResult.FileExtensionChangeRequired;
        }

        public void Repair(IConnectionData connectionData)
        {
            var oldFilePath = connectionData.FilePath;
            // ChangeExtension swaps only the last extension, so labels/a.plabc becomes
            // labels/a.pmark. An existing .pmark file at that path is overwritten by the copy.
            var correctedFilePath = System.IO.Path.ChangeExtension(oldFilePath, ExtensionSqlite);
            
            fileWrapper.Copy(oldFilePath, correctedFilePath, true);
            connectionData.FilePath = correctedFilePath;
            
            switchableDatabaseSessionManager.SwitchDatabase(correctedFilePath);
            // Pooled Microsoft.Data.Sqlite connections can keep the old file open, so the pools
            // are cleared after the switch and before Delete, which could otherwise fail on a file
            // still in use.
            SqliteConnection.ClearAllPools();
            
            
            fileWrapper.Delete(oldFilePath);
            
            // Passing the old path as the replaced one drops its entry from the recent files.
            AddRecentFile(correctedFilePath, oldFilePath);
        }

        public void AddRecentFile(string filePath, string replacedFilePath = null)
        {
            var recentFile = new RecentFile(filePath);
            var recentFiles = recentFilesSettingsManager.GetRecentFiles().ToList();
            // Both paths are removed first (the path as the list writes it) so that the path appears
            // exactly once, at the top of the list.
            recentFiles.RemoveAll(e => e.FullName == replacedFilePath || e.FullName == recentFile.FullName);
            recentFiles.Insert(0, recentFile);
            
            recentFilesSettingsManager.Save(recentFiles);
        }
    }
}
