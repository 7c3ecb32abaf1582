/*
 * Fills in a missing InvertColors flag on barcode settings stored as JSON in ComponentsSettings
 * rows of tool type 20. The flag comes from the foreground color of the media that a placing
 * relation points to. Repair loads all placing relations, all type-20 rows keyed by Id and the
 * media of each relation. It then walks each relation's own settings row and the rows of its
 * linked components, deserializing each one, setting missing flags and re-serializing it. Changed
 * rows are written back with raw SQL updates in one RunTransactional call after all reading is
 * done.
 */
using System.Collections.Generic;
using System.Linq;
using NHibernate;
using NHibernate.Type;
using Ralsalor.Domain.Interfaces.AppSettings;
using Ralsalor.Domain.Entities.AppSettings;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Norbeza.Infrastructure.Serializers;
using Norbeza.Database.Core;
using Ralsalor.Database;

namespace Ralsalor.Business.Repairers
{
    public class InverseFlagBarcodeRepairer : IProjectFileSchemaRepairer
    {
        private readonly IMediaRepository _mediaRepository;
        private readonly ISerializer _serializer;
        /// <summary>
        /// The media repository resolves each relation's MediaId to its color, and the serializer
        /// turns the stored JSON into IComponentSettings objects and back.
        /// </summary>
        public InverseFlagBarcodeRepairer(IMediaRepository mediaRepository, ISerializer serializer)
        {
            _mediaRepository = mediaRepository;
            _serializer = serializer;
        }

        public void Repair(ISessionManager sessionManager)
        {
           
            var placingRelations = GetPlacingRelations(sessionManager);
            var componentSettingsByIds = GetComponentSettings(sessionManager)
                .ToDictionary(e => e.Id, e => e);

            var mediaByIds = new Dictionary<int, IMedia>();
            // Media are fetched once per relation, so a media shared by several relations is read
            // again and overwrites the same dictionary entry.
            foreach (var media in placingRelations.Select(e => _mediaRepository.GetById((int) e.MediaId)))
            {
                mediaByIds[media.Id] = media;
            }

            var editedComponentSettings = new List<ComponentSettings>();
            foreach (var placingRelation in placingRelations)
            {
                // A row reached through several relations is the same dictionary object each time,
                // so later visits read the Json already edited by earlier ones.
                foreach (var componentSettingsId in GetComponentSettingsIds(sessionManager, placingRelation, componentSettingsByIds))
                {
                    var any = false;
                    var componentsSettings = _serializer.Deserialize<List<IComponentSettings>>(componentSettingsId.Json);
                    foreach (var barcode1DSettings  in componentsSettings.OfType<IBarcodeSettings>())
                    {
                        // Flags that already hold a value, from the stored data or from an earlier
                        // visit, are kept; only null ones are filled.
                        if (barcode1DSettings.InvertColors != null)
                            continue;

                        // This is an exact, case-sensitive string match: a foreground of "#FFFFFF"
                        // gives true, while "#000000" or "#ffffff" gives false. The lookup uses
                        // the relation's own MediaId, so that media must be among those loaded
                        // above.
                        barcode1DSettings.InvertColors = mediaByIds[(int) placingRelation.MediaId].Color.ForegroundColorCode == "#FFFFFF";
                        any = true;
                    }

                    if (any)
                    {
                        componentSettingsId.Json = _serializer.Serialize(componentsSettings);
                        editedComponentSettings.Add(componentSettingsId);
                    }
                }
            }

            sessionManager.RunTransactional(session =>
            {
                foreach (var rawComponentSetting in editedComponentSettings)
                {
                    session.CreateSQLQuery(@"UPDATE ComponentsSettings SET Json = :json WHERE Id = :id")
                        .SetInt64("id", rawComponentSetting.Id)
                        .SetString("json", rawComponentSetting.Json)
                        .ExecuteUpdate();
                }
            });
        }

        /// <summary>
        /// Returns the settings objects themselves, not ids. The relation's own row comes first,
        /// then one row per linked component in query order. An Id that comes from both sources
        /// appears twice.
        /// </summary>
        private static IEnumerable<ComponentSettings> GetComponentSettingsIds(ISessionManager sessionManager, PlacingRelation placingRelation,
            IDictionary<long, ComponentSettings> componentSettingsById)
        {
            // The relation's settings and linked components are skipped when they are not a
            // type-20 row loaded by GetComponentSettings.
            var componentSettings = new List<ComponentSettings>();
            if (componentSettingsById.TryGetValue(placingRelation.ComponentSettingsId, out var ownSettings))
                componentSettings.Add(ownSettings);

            // The relation's ProjectToolId is the value matched against Component_Id in
            // LinkedComponentsRelations.
            foreach (var componentId in GetLinkedComponentsIds(sessionManager, placingRelation.ProjectToolId))
            {
                if (componentSettingsById.TryGetValue(componentId, out var linkedSettings))
                    componentSettings.Add(linkedSettings);
            }

            return componentSettings;
        }

        public bool Check(ISessionManager sessionManager)
        {
            // Returns true at the first type-20 row holding an IBarcode1DSettings whose
            // InvertColors is null; rows are checked whether or not any placing relation refers to
            // them.
            foreach (var componentSettings in GetComponentSettings(sessionManager))
            {
                if (_serializer.Deserialize<List<IComponentSettings>>(componentSettings.Json).OfType<IBarcode1DSettings>().Any(e => e.InvertColors == null))
                    return true;
            }

            return false;
        }

        public string Name { get; } = "Обновление формата хранения негатива для штриход кода";

        public bool IsConfirmationNeeded => false;

        private static IList<PlacingRelation> GetPlacingRelations(ISessionManager sessionManager)
        {
            // Reads every placing relation with no filter; the three Int64 scalars match the casts
            // in the PlacingRelation constructor.
            return sessionManager.Run(session =>
                session.CreateSQLQuery(
                        "SELECT ProjectToolId, MediaId, ComponentSettingsId FROM PlacingRelations")
                    .AddScalar("ProjectToolId", NHibernateUtil.Int64)
                    .AddScalar("MediaId", NHibernateUtil.Int64)
                    .AddScalar("ComponentSettingsId", NHibernateUtil.Int64)
                    .List<object[]>()
                    .Select(e => new PlacingRelation(e))
                    .ToList());
        }

        private static IList<ComponentSettings> GetComponentSettings(ISessionManager sessionManager)
        {
            // Only rows of ComponentToolType 20 are loaded, so settings of other tool types are
            // never reached by Repair or Check.
            return sessionManager.Run(session => session.CreateSQLQuery(
                    "SELECT ComponentsSettings.Id, ComponentsSettings.Json FROM ComponentsSettings WHERE ComponentsSettings.ComponentToolType = 20")
                .AddScalar("Id", NHibernateUtil.Int64)
                .AddScalar("Json", NHibernateUtil.String)
                .List<object[]>()
                .Select(e => new ComponentSettings(e))
                .ToList());
        }

        private static IList<long> GetLinkedComponentsIds(ISessionManager sessionManager, long componentSettingsId)
        {
            // Null LinkedComponent_Id values are dropped, so a tool with no linked components
            // yields an empty list.
            return sessionManager.Run(session => session.CreateSQLQuery(
                    "SELECT LinkedComponentsRelations.LinkedComponent_Id FROM LinkedComponentsRelations WHERE LinkedComponentsRelations.Component_Id = :id")
                .SetInt64("id", componentSettingsId))
                .List<long?>()
                .Where(e => e.HasValue)
                .Select(e => e.Value)
                .ToList();
        }

        /// <summary>
        /// Holds one PlacingRelations row; the constructor expects the columns in SELECT order:
        /// ProjectToolId, MediaId, ComponentSettingsId.
        /// </summary>
        private class PlacingRelation
        {
            private long _projectToolId;
            private long _mediaId;
            private long _componentSettingsId;

            public PlacingRelation(object[] vals)
            {
                ProjectToolId = (long) vals[0];
                MediaId = (long) vals[1];
                ComponentSettingsId = (long) vals[2];
            }

            public long ProjectToolId
            {
                get => _projectToolId;
                set => _projectToolId = value;
            }

            public long MediaId
            {
                get => _mediaId;
                set => _mediaId = value;
            }

            public long ComponentSettingsId
            {
                get => _componentSettingsId;
                set => _componentSettingsId = value;
            }
        }

        /// <summary>
        /// Holds one row's Id and Json; Repair replaces Json in place, and the update writes it
        /// back under the same Id.
        /// </summary>
        private class ComponentSettings
        {
            private long _id;

            public long Id
            {
                get => _id;
                set => _id = value;
            }

            private string _json;
            public string Json
            {
                get => _json;
                set => _json = value;
            }

            public ComponentSettings(IReadOnlyList<object> vals)
            {
                Id = (long) vals[0];
                Json = (string) vals[1];
            }
        }
    }
}
