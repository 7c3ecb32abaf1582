/*
 * Saves the recent-files list and reads it back as IRecentFile entries.
 */
using Ralsalor.Database.Core.Files;
using System.Collections.Generic;

namespace Ralsalor.Database.Core.Services
{
    public interface IRecentFilesSettingsManager
    {
        void Save(IEnumerable<IRecentFile> files);

        IEnumerable<IRecentFile> GetRecentFiles();
    }
}
