/*
 * Builds text view models from a marker's stored data entries, deserializing each entry's
 * metadata.
 */
using System.Collections.Generic;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Norbeza.Infrastructure.Serializers;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Domain.Entities;

namespace Ralsalor.Printing.GridReliant.Services
{
    public class TextViewModelsFactory : ITextViewModelsFactory
    {
        private readonly ISerializer _serializer;

        public TextViewModelsFactory(ISerializer serializer)
        {
            _serializer = serializer;
        }

        /// <inheritdoc />
        public IList<ITextViewModel> CreateFor(IMarker marker)
        {
            var components = new List<ITextViewModel>();
            // A null marker yields an empty list.
            if (marker == null)
            {
                return new List<ITextViewModel>();
            }

            foreach (var markerData in marker.Data)
            {
                // Each entry's MetaData is deserialized as a list of ITextMetadata and paired with
                // its Value, and the entry's Key becomes the view model's Id.
                var metadata = _serializer.Deserialize<List<ITextMetadata>>(markerData.MetaData);
                var text = new TextViewModel(markerData.Value, metadata)
                {
                    Id = markerData.Key
                };

                components.Add(text);
            }

            // A marker with no data still gets one text view model with a null value, so the
            // result for a non-null marker is never empty.
            if (components.Count == 0)
            {
                components.Add(new TextViewModel(null));
            }

            return components;
        }
    }
}
