/*
 * Builds a blank marker template from an existing one. The template content is deserialized into
 * component settings, and its single frame is cut down to one row by one column. A new disabled
 * cell spanning that one cell is then added. Only the frame and that disabled cell are serialized
 * into the new template, so every other component of the source is dropped, and the source
 * template's Content is not modified.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Norbeza.Core.Components.Models;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Norbeza.Infrastructure.Serializers;
using Ralsalor.Core.Factories;
using Ralsalor.Domain.Entities;

namespace Ralsalor.Printing.GridReliant.Factories
{
    public class EmptyTemplateFactory : IEmptyTemplateFactory
    {
        private readonly ISerializer _serializer;
        private readonly IMarkerSettingsFactory _markerSettingsFactory;

        public EmptyTemplateFactory(ISerializer serializer,
            IMarkerSettingsFactory markerSettingsFactory)
        {
            _serializer = serializer;
            _markerSettingsFactory = markerSettingsFactory;
        }

        public IMarkerTemplate CreateEmptyTemplate(IMarkerTemplate markerTemplate)
        {
            var componentSettings = _serializer.Deserialize<IList<IComponentSettings>>(markerTemplate.Content);
            // Single throws when the content holds no frame or more than one.
            var frame = componentSettings.OfType<IFrameSettings>().Single();
            frame.Rows.Clear();
            frame.Columns.Clear();
            frame.Rows.Add(100);
            frame.Columns.Add(100);
            frame.RowsNumber = 1;
            frame.ColumnsNumber = 1;

            var disabledSettings = _markerSettingsFactory.CreateDisabledSettingsFor(Guid.NewGuid());
            disabledSettings.RowSpan = 1;
            disabledSettings.ColSpan = 1;

            var settings = new List<IComponentSettings>
            {
                frame, disabledSettings
            };

            return new MarkerTemplate()
            {
                Content = _serializer.Serialize(settings)
            };
        }
    }
}
