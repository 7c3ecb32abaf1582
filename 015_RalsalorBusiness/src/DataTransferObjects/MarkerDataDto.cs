/*
 * Copies marker data from an IMarkerData into a DTO that implements the same interface; the
 * copying constructor leaves Marker null.
 */
using System;
using Ralsalor.Domain.Entities;

namespace Ralsalor.Business.DataTransferObjects
{
    public class MarkerDataDto : IMarkerData
    {
        public long Id { get; set; }

        public Guid Key { get; set; }

        public string Value { get; set; }

        public string MetaData { get; set; }

        public IMarker Marker { get; set; }
        
        public Version MinimalValidVersion { get; }

        public MarkerDataDto(IMarkerData markerData)
        {
            if (markerData == null) return;
            
            Id = markerData.Id;
            Key = markerData.Key;
            Value = markerData.Value;
            MetaData = markerData.MetaData;

            // MinimalValidVersion has no setter, so this constructor is the only place it can be
            // assigned.
            MinimalValidVersion = markerData.MinimalValidVersion;
        }
    }
}
