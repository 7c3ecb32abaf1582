/*
 * Stores the recent files list as one serialized program-settings row and reads it back. Save
 * replaces the whole stored value. GetRecentFiles returns an empty list on a database read error,
 * a missing row or a null value, and otherwise deserializes the stored text. The constructor
 * updates the schema first.
 */
using System.Collections.Generic;
using Norbeza.Database.Core;
using Norbeza.Infrastructure.Serializers;
using Ralsalor.Database.Core.Files;
using Ralsalor.Database.Core.Services;
using Ralsalor.Domain.Entities.AppSettings;
using Ralsalor.Domain.Interfaces.AppSettings;

namespace Ralsalor.Database
{
    public class RecentFilesSettingsManager : IRecentFilesSettingsManager
    {
        public RecentFilesSettingsManager(IProgramSettingsRepository repository, ISerializer serializer, ISchemaBuilder schemaBuilder)
        {
            _repository = repository;
            _serializer = serializer;
            schemaBuilder.UpdateSchema();
        }

        public void Save(IEnumerable<IRecentFile> files)
        {
            var settings = _repository.GetBy(MasterId, ItemId) ?? new ProgramSettings
            {
                MasterId = MasterId,
                ItemId = ItemId
            };

            // The list is stored exactly as given, with no capping or reordering here.
            settings.Value = _serializer.Serialize(files);
            _repository.Save(settings);
        }

        public IEnumerable<IRecentFile> GetRecentFiles()
        {
            IProgramSettings settings;
            try
            {
                settings = _repository.GetBy(MasterId, ItemId);
            }
            catch (NHibernate.Exceptions.GenericADOException)
            {
                return new List<IRecentFile>();
            }
            if (settings == null)
            {
                return new List<IRecentFile>();
            }

            // Only null is checked here. An empty string still goes to the serializer, while the
            // default and disabled printer managers turn empty text into an empty list.
            if (settings.Value == null)
            {
                return new List<IRecentFile>();
            }
            return _serializer.Deserialize<IList<IRecentFile>>(settings.Value);
        }

        private readonly IProgramSettingsRepository _repository;
        private readonly ISerializer _serializer;

        private const string MasterId = "Ralsalor.Files.Services";
        private const string ItemId = "RecentFiles";
    }
}
