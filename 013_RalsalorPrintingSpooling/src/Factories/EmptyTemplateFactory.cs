/*
 * Derives a single-cell marker template from an existing one by deserializing its component list,
 * keeping its only frame, shrinking that frame to one row and one column, and adding a disabled
 * component that spans the cell, then serializing both.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Norbeza.Infrastructure.Serializers;
using Ralsalor.Core.Factories;
using Ralsalor.Domain.Entities;

namespace Ralsalor.Printing.Spooling.Factories
{
    public class EmptyTemplateFactory : IEmptyTemplateFactory
    {
        private readonly ISerializer serializer;
        private readonly IMarkerSettingsFactory markerSettingsFactory;

        public EmptyTemplateFactory(ISerializer serializer,
            IMarkerSettingsFactory markerSettingsFactory)
        {
            this.serializer = serializer;
            this.markerSettingsFactory = markerSettingsFactory;
        }

        public IMarkerTemplate CreateEmptyTemplate(IMarkerTemplate markerTemplate)
        {
            // Single throws if the content holds no frame or more than one; all non-frame
            // components are dropped.
            var sourceFrame = this.serializer.Deserialize<IList<IComponentSettings>>(markerTemplate.Content)
                .OfType<IFrameSettings>().Single();

            sourceFrame.Rows.Clear();
            sourceFrame.Columns.Clear();

            // Clearing first leaves exactly one entry per list, 100, matching the counts of 1
            // below.
            sourceFrame.Rows.Add(100);
            sourceFrame.Columns.Add(100);

            sourceFrame.RowsNumber = 1;
            sourceFrame.ColumnsNumber = 1;

            var disabledFrame = this.markerSettingsFactory.CreateDisabledSettingsFor(Guid.NewGuid());
            // Spans of 1 keep the disabled component within the single cell.
            disabledFrame.RowSpan = 1;
            disabledFrame.ColSpan = 1;

            List<IComponentSettings> components = new List<IComponentSettings>
            {
                sourceFrame,
                disabledFrame
            };

            // Only Content is set; other properties keep their defaults.
            return new MarkerTemplate
            {
                Content = this.serializer.Serialize(components)
            };
        }
    }
}
