/*
 * Converts grid frame settings, stored as JSON arrays in ComponentsSettings rows of tool type 4,
 * from four integer Frame* properties into one nested CellFeatures object. Repair reads all such
 * rows in one session call and rewrites each array object that still has FrameLeft. It keeps only
 * the rows where at least one object changed and writes them back with raw SQL updates inside one
 * RunTransactional call, so all parsing ends before any write. Check reports whether any object
 * still has FrameRight without CellFeatures.
 */
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using NHibernate;
using NHibernate.Type;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Norbeza.Core.Components.Models.Ralsalor.Concrete;
using Norbeza.Core.Components.Enums;
using Norbeza.Database.Core;
using Ralsalor.Database;

namespace Ralsalor.Business.Repairers
{
    public class GridComponentSettingsCellFeaturesRepairer : IProjectFileSchemaRepairer
    {
        private const string FrameLeft = "FrameLeft";
        private const string FrameTop = "FrameTop";
        private const string FrameRight = "FrameRight";
        private const string FrameBottom = "FrameBottom";
        private const string CellFeatures = "CellFeatures";

        public string Name { get; } = "Восстановление настроек сетки";

        public bool IsConfirmationNeeded => true;

        public void Repair(ISessionManager sessionManager)
        {
            // DefaultContractResolver keeps the C# member names as written, so the nested object
            // is stored under those exact property names rather than camel-cased ones.
            var jsonSerializer = new JsonSerializer {ContractResolver = new DefaultContractResolver()};

            var componentSettings = GetGridComponentSettings(sessionManager)
                .ToList();

            var editedComponentSettings = new List<ComponentSetting>();
            foreach (var rawComponentSetting in componentSettings.ToList())
            {
                var any = false;

                // Each Json value must parse as a JSON array; an object or malformed text makes
                // JArray.Parse throw and stops the repair before anything is written.
                var json = JArray.Parse(rawComponentSetting.Json);
                foreach (var jToken in json.Children())
                {
                    // Every element is assumed to be a JSON object; any other kind of element
                    // makes this cast throw.
                    var jObject = (JObject) jToken;

                    var frameLeft = GetAndRemove(jObject, FrameLeft);

                    // An object without FrameLeft counts as already converted and is left
                    // untouched, even if other Frame* properties remain on it.
                    if (!frameLeft.HasValue)
                        continue;

                    // A missing side defaults to 0, and each side present has its property
                    // removed, so a converted object keeps none of the four old keys.
                    var frameTop = GetAndRemove(jObject, FrameTop).GetValueOrDefault();
                    var frameRight = GetAndRemove(jObject, FrameRight).GetValueOrDefault();
                    var frameBottom = GetAndRemove(jObject, FrameBottom).GetValueOrDefault();

                    var cellFeatures = new CellFeatures
                    {
                        Top = GetCellSideFeatures((int) frameLeft),
                        Bottom = GetCellSideFeatures(frameTop),
                        Left = GetCellSideFeatures(frameRight),
                        Right = GetCellSideFeatures(frameBottom)
                    };

                    jObject[CellFeatures] = JToken.FromObject(cellFeatures, jsonSerializer);

                    any = true;
                }

                if (any)
                {
                    // The whole array is serialized back, untouched objects included, and
                    // JToken.ToString writes it indented.
                    rawComponentSetting.Json = json.ToString();
                    editedComponentSettings.Add(rawComponentSetting);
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
        /// Maps an old integer to one side: 0 gives NotFrameLine, and any other value, such as 1 or
        /// -1, gives Straight; both get the fixed 0.25m second argument.
        /// </summary>
        private static ICellSideFeatures GetCellSideFeatures(int value)
        {
            return new CellSideFeatures(value == 0 ? FrameLineType.NotFrameLine : FrameLineType.Straight, 0.25m);
        }

        /// <summary>
        /// Reads key as an int and then deletes that property, or returns null when the key is
        /// absent; for {"FrameTop": 2} and key FrameTop it returns 2 and leaves {}.
        /// </summary>
        private static int? GetAndRemove(JObject jObject, string key)
        {
            var frameLeft = jObject.SelectToken(key);

            if (frameLeft == null)
                return null;

            var result = frameLeft.Value<int>();

            var property = jObject.Property(key);

            property?.Remove();

            return result;
        }

        public bool Check(ISessionManager sessionManager)
        {
            var componentSettings = GetGridComponentSettings(sessionManager)
                .ToList();

            foreach (var rawComponentSetting in componentSettings)
            {
                var json = JArray.Parse(rawComponentSetting.Json);

                foreach (var jToken in json.Children())
                {
                    var jObject = (JObject) jToken;

                    // Stops at the first object that has FrameRight but no CellFeatures; true
                    // means at least one row still needs converting.
                    if (jObject.ContainsKey(FrameRight) && !jObject.ContainsKey(CellFeatures))
                        return true;
                }
            }

            return false;
        }

        private static IList<ComponentSetting> GetGridComponentSettings(ISessionManager sessionManager)
        {
            // Both scalars are typed explicitly, so each row comes back as an object[] of long and
            // string, the order and types the ComponentSetting constructor casts to.
            return sessionManager.Run(session => session.CreateSQLQuery(
                    "SELECT ComponentsSettings.Id, ComponentsSettings.Json FROM ComponentsSettings WHERE ComponentsSettings.ComponentToolType = 4")
                .AddScalar("Id", NHibernateUtil.Int64)
                .AddScalar("Json", NHibernateUtil.String)
                .List<object[]>()
                .Select(e => new ComponentSetting(e))
                .ToList());
        }

        private class ComponentSetting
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

            public ComponentSetting(IReadOnlyList<object> vals)
            {
                Id = (long) vals[0];
                Json = (string) vals[1];
            }
        }
    }
}
