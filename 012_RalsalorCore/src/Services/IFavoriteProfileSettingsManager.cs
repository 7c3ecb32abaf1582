/*
 * Declares marking a media id as favorite or not, and listing the favorite ids.
 */
using System.Collections.Generic;

namespace Ralsalor.Core.Services
{
    public interface IFavoriteProfileSettingsManager
    {
        void Save(int mediaId, bool isFavorite);

        IEnumerable<int> GetFavoriteProfiles();
    }
}
