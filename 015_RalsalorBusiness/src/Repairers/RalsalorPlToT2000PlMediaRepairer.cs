/*
 * Moves T2000 placing relations from media ids 1 to 9 to the paired ids in a fixed map, and
 * carries each old media's custom T2000 print setting over to the new media's setting key. The
 * constructor reads all eighteen media through the repository when the repairer is created and
 * builds their setting keys. Repair moves the settings first, through the settings manager, and
 * then rewrites MediaId in PlacingRelations inside one RunTransactional call, so the settings
 * changes are not part of that transaction. Check applies the same filter Repair uses.
 */
using System.Collections.Generic;
using System.Linq;
using System.Globalization;
using NHibernate;
using NHibernate.Type;
using Ralsalor.Core;
using Ralsalor.Database;
using Ralsalor.Database.Core.Services;
using Ralsalor.Domain.Interfaces.AppSettings;
using Ralsalor.Domain.Entities.AppSettings;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Norbeza.Core.Components.Models.Ralsalor.Concrete;
using Norbeza.Infrastructure.Serializers;
using Norbeza.Database.Core;

namespace Ralsalor.Business.Repairers
{
    public class RalsalorPlToT2000PlMediaRepairer : IProjectFileSchemaRepairer
    {
        /// <summary>
        /// Category under which the settings manager keeps the per-media-dimension values; the read
        /// and both writes below use it.
        /// </summary>
        private const string SettingsCategory = "Ralsalor.Printing.TSeriesDevices.Services.PrintSettingsService";

        /// <summary>
        /// Maps old media id to new media id. Keys are long to match PlacingRelations.MediaId, and
        /// values are int to match the repository's GetById.
        /// </summary>
        private readonly IDictionary<long, int> _mediaIdByMediaIdMap = new Dictionary<long, int>
        {
            {1, 14435},
            {2, 14436},
            {3, 14437},
            {4, 14438},
            {5, 14439},
            {6, 14440},
            {7, 14441},
            {8, 14442},
            {9, 14443}
        };

        /// <summary>
        /// Holds the setting key for every media id on both sides of the map, eighteen entries in
        /// all; Add would throw if an id appeared twice.
        /// </summary>
        private readonly IDictionary<long, string> _mediaDimensionIdByMediaIdMap = new Dictionary<long, string>();
        private readonly IProgramSettingsManager _programSettingsManager;

        public RalsalorPlToT2000PlMediaRepairer(IProgramSettingsManager programSettingsManager, IMediaRepository mediaRepository)
        {
            _programSettingsManager = programSettingsManager;

            foreach (var keyValue in _mediaIdByMediaIdMap)
            {
                var ralsalorPlMedia = mediaRepository.GetById((int)keyValue.Key);
                var t2000PlPlMedia = mediaRepository.GetById(keyValue.Value);

                var ralsalorPlMediaDimensionId = GetMediaDimensionId(ralsalorPlMedia.MediaDimension.Id);
                var t2000PlPlMediaDimensionId = GetMediaDimensionId(t2000PlPlMedia.MediaDimension.Id);

                _mediaDimensionIdByMediaIdMap.Add(keyValue.Key, ralsalorPlMediaDimensionId);
                _mediaDimensionIdByMediaIdMap.Add(keyValue.Value, t2000PlPlMediaDimensionId);
            }
        }

        public void Repair(ISessionManager sessionManager)
        {
            var placingRelations = GetPlacingRelations(sessionManager);

            // Rows for other printers, and T2000 rows already on a new media id, are left alone.
            var toRepairPlacingRelations = placingRelations
                .Where(e => e.PrinterCode == PrintersCodes.T2000 && _mediaIdByMediaIdMap.Keys.Contains(e.MediaId))
                .ToList();

            foreach (var placingRelation in toRepairPlacingRelations)
            {
                // For example, a relation on media 3 reads the value under media 3's key. If one
                // is set, it is saved under media 14437's key and only then is the old key reset
                // to default. Without a custom value, only MediaId changes.
                var value = _programSettingsManager.GetCustomValue(SettingsCategory, _mediaDimensionIdByMediaIdMap[placingRelation.MediaId]);
                if (value != null)
                {
                    var mediaId = _mediaIdByMediaIdMap[placingRelation.MediaId];
                    _programSettingsManager.SaveValue(SettingsCategory, _mediaDimensionIdByMediaIdMap[mediaId], value.Value);
                    _programSettingsManager.ResetToDefault(SettingsCategory, _mediaDimensionIdByMediaIdMap[placingRelation.MediaId]);
                }
            }

            sessionManager.RunTransactional(session =>
            {
                foreach (var placingRelation in toRepairPlacingRelations)
                {
                    // Only the T2000 row of the project tool that matched is updated.
                    session.CreateSQLQuery(@"UPDATE PlacingRelations SET MediaId = :mediaId WHERE ProjectToolId = :projectToolId AND PrinterCode = :printerCode")
                        .SetInt64("projectToolId", placingRelation.ProjectToolId)
                        .SetInt64("printerCode", placingRelation.PrinterCode)
                        .SetInt64("mediaId", _mediaIdByMediaIdMap[placingRelation.MediaId])
                        .ExecuteUpdate();
                }
            });
        }

        public bool Check(ISessionManager sessionManager)
        {
            var mediaIds = _mediaIdByMediaIdMap.Keys.ToList();
            var placingRelations = GetPlacingRelations(sessionManager);

            // True as soon as one T2000 relation still points at an old media id, which are the
            // same rows Repair selects.
            return placingRelations.Any(e => e.PrinterCode == PrintersCodes.T2000 && mediaIds.Contains(e.MediaId));
        }

        public string Name { get; } = "Обновление форматов хранения RalsalorPl для Т2000PL";

        public bool IsConfirmationNeeded => true;

        /// <summary>
        /// Invariant culture keeps the numbers free of culture-specific formatting. The printer
        /// part is always T2000, so keys for an old and a new media differ only in their dimension
        /// id, and two media with the same dimension share one key.
        /// </summary>
        private static string GetMediaDimensionId(int mediaDimension)
        {
            return string.Format(CultureInfo.InvariantCulture, @"MediaModel\{0}\{1}", PrintersCodes.T2000, mediaDimension);
        }

        private static IList<PlacingRelation> GetPlacingRelations(ISessionManager sessionManager)
        {
            // The three Int64 scalars come back as long in SELECT order, matching the
            // PlacingRelation constructor.
            return sessionManager.Run(session =>
                session.CreateSQLQuery(
                        "SELECT ProjectToolId, PrinterCode, MediaId FROM PlacingRelations")
                    .AddScalar("ProjectToolId", NHibernateUtil.Int64)
                    .AddScalar("PrinterCode", NHibernateUtil.Int64)
                    .AddScalar("MediaId", NHibernateUtil.Int64)
                    .List<object[]>()
                    .Select(e => new PlacingRelation(e))
                    .ToList());
        }

        private class PlacingRelation
        {
            public PlacingRelation(IReadOnlyList<object> vals)
            {
                ProjectToolId = (long) vals[0];
                PrinterCode = (long) vals[1];
                MediaId = (long) vals[2];
            }

            public long ProjectToolId { get; set; }

            public long PrinterCode { get; set; }

            public long MediaId { get; set; }
        }
    }
}
