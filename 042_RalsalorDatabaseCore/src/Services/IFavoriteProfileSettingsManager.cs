/*
 * Marks media profiles as favorite or not by id, and lists the favorite ids.
 */
using System.Collections.Generic;

namespace Ralsalor.Database.Core.Services
{
    public interface IFavoriteProfileSettingsManager
    {
        void Save(int mediaId, bool isFavorite);

        IEnumerable<int> GetFavoriteProfiles();
    }
}
