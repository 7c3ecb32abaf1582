/*
 * Builds a serialized marker template for any media whose dimension is not a ladder dimension. Row
 * and column counts go straight to the chosen grid builder, not percentage arrays. Components are
 * then generated with a fixed 0.5 grid margin and the media's default margin.
 */
using System;
using System.Linq;
using Ralsalor.Core;
using Norbeza.Infrastructure.Serializers;
using Ralsalor.Domain.Entities.AppSettings;
using Ralsalor.Markers.Navigator;

namespace Ralsalor.Printing.MkSeriesDevices.Navigator.TemplateBuilders
{
    [CLSCompliant(false)]
    public class MediaTemplateBuilder : ITemplateBuilder
    {
        private readonly IMarkerComponentSettingsGenerator m_markerComponentSettingsGenerator;
        private readonly IComponentSettingsGridBuilder[] m_componentSettingsGridBuilders;
        private readonly ISerializer m_serializer;

        public MediaTemplateBuilder(
           IMarkerComponentSettingsGenerator markerComponentSettingsGenerator,
           ISerializer serializer,
           IComponentSettingsGridBuilder[] componentSettingsGridBuilders)
        {
            m_markerComponentSettingsGenerator = markerComponentSettingsGenerator;
            m_serializer = serializer;
            m_componentSettingsGridBuilders = componentSettingsGridBuilders;
        }

        public bool IsSupported(IMedia media)
        {
            return !(media.MediaDimension is ILadderMediaDimension);
        }

        public string BuildTemplate(int rows, int cols, int backRows, int backColumns, IMedia media, int deviceId, bool doubleSide)
        {
            decimal markerPerimeterPercentage = (decimal)media.MediaDimension.MediaWidth / 10;
            decimal gridMargin = 0.5m;

            // As in the ladder builder, selection depends only on whether this is a double-sided
            // Mk10Dh job; a null array or no match leaves the grid null.
            var gridBuilder = m_componentSettingsGridBuilders
                ?.FirstOrDefault(x => x.IsSupported(deviceId == PrintersCodes.Mk10Dh && doubleSide));
            var componentSettingssGrid = gridBuilder?.Build(rows, cols, backRows, backColumns);
            var components = m_markerComponentSettingsGenerator.Generate(
                markerPerimeterPercentage, gridMargin, media.MediaDimension.DefaultMargin, componentSettingssGrid);

            // For continuous media the frame is set to cut. Single throws unless the generated
            // components hold exactly one IFrameSettings.
            if (media.MediaDimension.MediaType.IsContinous)
            {
                var frameSettings = components.OfType<Ralsalor.Core.MarkerComponents.IFrameSettings>().Single();
                frameSettings.CutOption = Ralsalor.Core.MarkerComponents.CutOption.Cut;
            }

            return m_serializer.Serialize(components);
        }
    }
}
