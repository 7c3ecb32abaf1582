/*
 * Builds a serialized template of marker component settings for one media item. BuildTemplate
 * scales the media width, takes a grid layout from the first matching injected grid builder, and
 * has the settings generator produce the component list. For continuous media it sets the frame's
 * cut option to Left, then serializes the list.
 */
using System.Linq;
using Ralsalor.Core;
using Ralsalor.Core.MarkerComponents;
using Norbeza.Infrastructure.Serializers;
using Ralsalor.Domain.Entities.AppSettings;
using Ralsalor.Markers.Navigator;

namespace Ralsalor.Printing.GridReliant.Navigator.TemplateBuilders
{
    [System.CLSCompliant(false)]
    public class MediaTemplateBuilder : ITemplateBuilder
    {
        private readonly IMarkerComponentSettingsGenerator markerComponentSettingsGenerator;
        private readonly IComponentSettingsGridBuilder[] componentSettingsGridBuilders;
        private readonly ISerializer serializer;
        

        public MediaTemplateBuilder(IMarkerComponentSettingsGenerator markerComponentSettingsGenerator, ISerializer serializer, IComponentSettingsGridBuilder[] componentSettingsGridBuilders)
        {
            this.markerComponentSettingsGenerator = markerComponentSettingsGenerator;
            this.serializer = serializer;
            this.componentSettingsGridBuilders = componentSettingsGridBuilders;
        }


        public bool IsSupported(IMedia media)
        {
            // Media whose dimension is a forced-layout dimension is rejected; everything else is
            // accepted.
            return !(media.MediaDimension is IForcedLayoutMediaDimension);
        }

        public string BuildTemplate(int rows, int cols, int backRows, int backColumns, IMedia media, int deviceId, bool doubleSide)
        {
            // Width is the media width divided by ten, e.g. 850 gives 85.0.
            var width = (decimal)media.MediaDimension.MediaWidth/10m;
            // The flag passed to the builders is true only for an Mk10Dh device printing
            // double-sided. If no builder accepts it, gridLogic is null and goes to Generate as
            // null.
            var gridLogic = 
                componentSettingsGridBuilders
                    .FirstOrDefault(e=>e.IsSupported(deviceId == PrintersCodes.Mk10Dh && doubleSide))
                    ?.Build(rows, cols, backRows, backColumns);
            var settingsList = this.markerComponentSettingsGenerator.Generate(width, 0.5m, media.MediaDimension.DefaultMargin, gridLogic);

            if (media.MediaDimension.MediaType.IsContinous)
            {
                // Single throws unless the list holds exactly one frame setting.
                var frame = settingsList.OfType<IFrameSettings>().Single();
                frame.CutOption = CutOption.Left;
            }
            return this.serializer.Serialize(settingsList);
        }
    }
}
