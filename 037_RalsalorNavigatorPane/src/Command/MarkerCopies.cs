using System.Collections.Generic;
using System.Linq;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Norbeza.Infrastructure.Serializers;
using Ralsalor.Core.Controller;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Domain.Entities;

namespace Ralsalor.NavigatorPane.Command
{
    /// <summary>
    /// New markers made from the state of an existing one, with the texts of some of its
    /// components replaced.
    /// </summary>
    internal static class MarkerCopies
    {
        /// <summary>
        /// A new marker of the same document with the current texts, copies and template of the
        /// controller's marker.
        /// </summary>
        public static IMarker CopyOf(IMarkerController controller)
        {
            var marker = controller.UpdateMarkerToCurrentControllerState(new Marker());
            marker.MarkingDocument = controller.CurrentMarker?.MarkingDocument;
            return marker;
        }

        /// <summary>
        /// The text of the component with the given id, or null when the marker holds none.
        /// </summary>
        public static ITextViewModel TextOf(ISerializer serializer, IMarker marker, System.Guid key)
        {
            var data = marker.Data.FirstOrDefault(e => e.Key == key);
            if (data == null)
            {
                return null;
            }

            var metadata = string.IsNullOrEmpty(data.MetaData)
                ? new List<ITextMetadata>()
                : serializer.Deserialize<List<ITextMetadata>>(data.MetaData);
            return new TextViewModel(data.Value, metadata) { Id = key };
        }

        /// <summary>
        /// Puts the text under the id of its component, replacing the text held before.
        /// </summary>
        public static void SetText(ISerializer serializer, IMarker marker, System.Guid key, string value, IList<ITextMetadata> metadata)
        {
            var data = marker.Data.FirstOrDefault(e => e.Key == key);
            if (data == null)
            {
                data = new MarkerData { Key = key };
                marker.Data.Add(data);
            }

            data.Value = value;
            data.MetaData = serializer.Serialize((metadata ?? new List<ITextMetadata>()).ToList());
        }
    }
}
