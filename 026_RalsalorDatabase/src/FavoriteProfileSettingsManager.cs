/*
 * Keeps the media ids marked as favorite profiles as one serialized list in a program-settings
 * row. Save reads the current list, adds or removes the given id, and writes the whole list back.
 * GetFavoriteProfiles deserializes that list and falls back to an empty one. The constructor
 * updates the schema first.
 */
using System.Collections.Generic;
using System.Linq;
using Norbeza.Database.Core;
using Norbeza.Infrastructure.Serializers;
using Ralsalor.Database.Core.Services;
using Ralsalor.Domain.Entities.AppSettings;
using Ralsalor.Domain.Interfaces.AppSettings;

namespace Ralsalor.Database
{
    public class FavoriteProfileSettingsManager : IFavoriteProfileSettingsManager
    {
        public FavoriteProfileSettingsManager(IProgramSettingsRepository repository, ISerializer serializer, ISchemaBuilder schemaBuilder)
        {
            _repository = repository;
            _serializer = serializer;
            schemaBuilder.UpdateSchema();
        }

        public void Save(int mediaId, bool isFavorite)
        {
            // ToList gives a mutable copy, whatever collection type the serializer returned.
            var favoriteProfiles = GetFavoriteProfiles().ToList();
            // The Contains check keeps ids unique: saving id 5 as a favorite twice leaves a single
            // 5.
            if (isFavorite && !favoriteProfiles.Contains(mediaId))
            {
                favoriteProfiles.Add(mediaId);
            }

            if (!isFavorite)
            {
                // Removing an id that is not in the list changes nothing, but the list is still
                // written back below.
                favoriteProfiles.Remove(mediaId);
            }
            var settings = _repository.GetBy(MasterId, ItemId) ?? new ProgramSettings
            {
                MasterId = MasterId,
                ItemId = ItemId
            };
            settings.Value = _serializer.Serialize(favoriteProfiles);
            _repository.Save(settings);
        }

        public IEnumerable<int> GetFavoriteProfiles()
        {
            try
            {
                var settings = _repository.GetBy(MasterId, ItemId);
                // A missing row or a null value is read as "[]", which gives an empty list. A
                // database error also gives an empty list, but an empty string is still handed to
                // the serializer.
                return _serializer.Deserialize<IList<int>>(settings?.Value ?? "[]");
            }
            catch (NHibernate.Exceptions.GenericADOException)
            {
                return new List<int>();
            }
        }

        private readonly IProgramSettingsRepository _repository;
        private readonly ISerializer _serializer;

        private const string MasterId = "Ralsalor.Database.FavoriteProfileSettingsManager";
        private const string ItemId = "FavoriteProfileSettingsManager.FavoriteProfiles";
    }
}
