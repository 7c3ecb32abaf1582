/*
 * Stores the disabled printers as one serialized program-settings row and reads them back. Save
 * replaces the whole stored value with the given infos. GetDisabledPrinters returns an empty list
 * when the read fails with a database error or the row is missing. Otherwise it passes the stored
 * text through RepairSettings before deserializing it. The constructor updates the schema first.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Norbeza.Database.Core;
using Norbeza.Infrastructure.Serializers;
using Ralsalor.Database.Core.Printing;
using Ralsalor.Database.Core.Services;
using Ralsalor.Domain.Entities.AppSettings;
using Ralsalor.Domain.Interfaces.AppSettings;

namespace Ralsalor.Database
{
    public class DisabledPrintersSettingsManager : IDisabledPrintersSettingsManager
    {
        public DisabledPrintersSettingsManager(IProgramSettingsRepository repository, ISerializer serializer, ISchemaBuilder schemaBuilder)
        {
            _repository = repository;
            _serializer = serializer;
            schemaBuilder.UpdateSchema();
        }

        public void Save(IEnumerable<IPrinterInfo> infos)
        {
            var settings = _repository.GetBy(MasterId, ItemId) ?? new ProgramSettings
            {
                MasterId = MasterId,
                ItemId = ItemId
            };

            // The stored list is replaced as a whole and is not merged with earlier entries.
            settings.Value = _serializer.Serialize(infos);
            _repository.Save(settings);
        }

        public IEnumerable<IPrinterInfo> GetDisabledPrinters()
        {
            IProgramSettings settings;
            try
            {
                settings = _repository.GetBy(MasterId, ItemId);
            }
            catch (NHibernate.Exceptions.GenericADOException)
            {
                // A database error on read is reported as no disabled printers.
                return new List<IPrinterInfo>();
            }

            if (settings == null)
            {
                return new List<IPrinterInfo>();
            }
            var serializedSetting = RepairSettings(settings);
            return _serializer.Deserialize<IList<IPrinterInfo>>(serializedSetting);
        }

        private static string RepairSettings(IProgramSettings settings)
        {
            // An empty value becomes "[]" so that the serializer is handed empty-list text instead
            // of an empty string.
            if (string.IsNullOrEmpty(settings.Value)) return "[]";
            // Rewrites each occurrence of Ralsalor.Core in the stored text to
            // Ralsalor.Database.Core before deserializing, so stored type names resolve under the
            // second namespace. Only the returned string changes; the row itself is left as
            // stored.
            return Regex.Replace(settings.Value, "Ralsalor.Core", "Ralsalor.Database.Core");
        }

        private readonly IProgramSettingsRepository _repository;
        private readonly ISerializer _serializer;

        private const string MasterId = "Ralsalor.Printing.Services.PrinterInfoProvider";
        private const string ItemId = "PrinterInfoProvider.DisabledPrinters";
    }
}
