using System.Collections.Generic;
using Newtonsoft.Json;
using Ralsalor.Core.DataImport;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Domain.Entities.AppSettings;

namespace Ralsalor.DataImport.ViewModels.Context
{
    /// <summary>
    /// State of one import, shared by the wizard steps and stored as a user template. The
    /// connection and the media belong to the running import and are not stored.
    /// </summary>
    public class DataImportContext : IDataImportContext
    {
        public DataImportContext(IConnectionViewModel connection, int deviceId, IMedia media)
            : this(connection, deviceId, media, default(MarkerOrientation))
        {
        }

        [JsonConstructor]
        public DataImportContext(IConnectionViewModel connection, int deviceId, IMedia media, MarkerOrientation markerOrientation)
        {
            Connection = connection;
            DeviceId = deviceId;
            Media = media;
            MarkerOrientation = markerOrientation;
            AdditionalColumns = new List<ColumnContext>();
        }

        public int DeviceId { get; }

        [JsonIgnore]
        public IMedia Media { get; }

        [JsonIgnore]
        public IConnectionViewModel Connection { get; }

        public IList<SortDescriptorProxy> SortDescriptors { get; set; }

        public IList<FilterSetting> FilterDescriptors { get; set; }

        public IList<ColumnContext> AdditionalColumns { get; }

        public IMarkerSettingsContextBase Settings { get; set; }

        public MarkerOrientation MarkerOrientation { get; }
    }
}
