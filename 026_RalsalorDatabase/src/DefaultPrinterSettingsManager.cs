/*
 * Keeps one default printer identifier per media and device pair, stored as a single serialized
 * list in one program-settings row under fixed MasterId and ItemId keys. Save reads the list
 * through GetDefaultPrinters, replaces any entry for the same pair, serializes the list and saves
 * the row. GetDefaultPrinterFor reads the same list and looks up the pair. The constructor updates
 * the schema before any read or write.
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
    public class DefaultPrinterSettingsManager : IDefaultPrinterSettingsManager
    {
        public DefaultPrinterSettingsManager(IProgramSettingsRepository repository, ISerializer serializer, ISchemaBuilder schemaBuilder)
        {
            _repository = repository;
            _serializer = serializer;
            schemaBuilder.UpdateSchema();
        }

        public void Save(int mediaId, int deviceId, string printerUniqueIdentifier)
        {
            var stored = new DefaultPrinterModel(mediaId, deviceId, printerUniqueIdentifier);
            var printersList = GetDefaultPrinters();
            // Removes every stored entry for the same media and device pair before the new one is
            // added, so each pair keeps at most one entry. The ToList copy is needed because
            // printersList cannot be changed while Where is still enumerating it.
            printersList.Where(model => model.DeviceId == deviceId && model.MediaId == mediaId).ToList().ForEach(model => printersList.Remove(model));
            printersList.Add(stored);
            // The existing row is reused so that Save updates it. A new row with these keys is
            // built only when none is stored yet.
            var programSettings = (_repository.GetBy(MasterId, ItemId) ?? new ProgramSettings
            {
                MasterId = MasterId,
                ItemId = ItemId
            });
            programSettings.Value = _serializer.Serialize(printersList);
            _repository.Save(programSettings);
        }

        public string GetDefaultPrinterFor(int mediaId, int deviceId)
        {
            var defaultPrinters = GetDefaultPrinters();
            // SingleOrDefault gives null when no entry matches, and the ?. then returns null. Two
            // entries for one pair would make it throw, and Save prevents that by removing old
            // entries first.
            return defaultPrinters.SingleOrDefault(model => model.DeviceId == deviceId && model.MediaId == mediaId)?.UniqueIdentifier;
        }

        private IList<DefaultPrinterModel> GetDefaultPrinters()
        {
            try
            {
                var settings = _repository.GetBy(MasterId, ItemId);

                // A missing row, or an empty or whitespace value, means nothing was saved yet, so
                // an empty list is returned instead of deserializing.
                if (settings == null || string.IsNullOrWhiteSpace(settings.Value))
                {
                    return new List<DefaultPrinterModel>();
                }

                return _serializer.Deserialize<IList<DefaultPrinterModel>>(settings.Value);
            }
            catch (NHibernate.Exceptions.GenericADOException)
            {
                // A database error while reading the row is treated as having no default printers.
                return new List<DefaultPrinterModel>();
            }
        }

        private readonly IProgramSettingsRepository _repository;
        private readonly ISerializer _serializer;

        private const string MasterId = "Ralsalor.Database.DefaultPrinterSettingsManager";
        private const string ItemId = "DefaultPrinterSettingsManager.DefaultPrinters";

        /// <summary>
        /// Serialized shape of one list entry: the media and device pair plus the printer's unique
        /// identifier.
        /// </summary>
        internal class DefaultPrinterModel
        {
            public DefaultPrinterModel(int mediaId, int deviceId, string uniqueIdentifier)
            {
                MediaId = mediaId;
                DeviceId = deviceId;
                UniqueIdentifier = uniqueIdentifier;
            }

            public int MediaId { get; set; }

            public int DeviceId { get; set; }

            public string UniqueIdentifier { get; set; }
        }
    }
}
