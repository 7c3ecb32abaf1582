/*
 * Builds component settings for a target medium and keeps per-controller copies of frame settings.
 * The first template builder that supports the medium produces a template, which is then
 * deserialized into settings. BackupFrameSettings must run before RestoreFrameSettings for the
 * same controller, and each restore consumes its backup.
 */
using System.Collections.Generic;
using System.Linq;
using Norbeza.Infrastructure.Serializers;
using Prism.Events;
using Ralsalor.Core.Controller;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Domain.Entities.AppSettings;
using Ralsalor.Printing.GridReliant.Navigator.TemplateBuilders;
using Ralsalor.Printing.GridReliant.Navigator.Usb.Events;
using Ralsalor.Printing.GridReliant.ViewModels;
using Ralsalor.Printing.GridReliant.ViewModels.ELB;
using Ralsalor.Printing.GridReliant.ViewModels.ELD;

namespace Ralsalor.Printing.MkSeriesDevices.Services.MediaChangeServices
{
    public class LadderMediaChangerBase
    {
        private readonly ITemplateBuilder[] targetTemplateBuilders;
        private readonly ISerializer serializer;
        /// <summary>
        /// Keyed by controller instance, so a later backup for the same controller replaces the
        /// earlier one.
        /// </summary>
        private readonly Dictionary<IMarkerController, IFrameSettings> frameSettingsBackups =
            new Dictionary<IMarkerController, IFrameSettings>();

        public LadderMediaChangerBase(ISerializer serializer, ITemplateBuilder[] targetTemplateBuilders)
        {
            this.serializer = serializer;
            this.targetTemplateBuilders = targetTemplateBuilders;
        }
        
        public IList<IComponentSettings> GenerateComponentSettingsForMedia(IEnumerable<IComponentSettings> components, IMedia target, int deviceId, int rows, int backRows, int columns, int backColumns)
        {
            // SingleOrDefault throws if there is more than one frame settings entry. With none,
            // isDoubleSide below is false.
            var frameSettings = components.OfType<IFrameSettings>().SingleOrDefault();
            // Array order decides which builder wins. With no match, elbContent is null and is
            // still handed to the deserializer.
            var builder = targetTemplateBuilders.FirstOrDefault(x => x.IsSupported(target));
            var elbContent = builder?.BuildTemplate(rows: rows, columns: columns, backRows: backRows, backColumns: backColumns, media: target,
                deviceId: deviceId, isDoubleSide: frameSettings is IDoubleSideFrameSettings);

            var result = serializer.Deserialize<IList<IComponentSettings>>(elbContent);

            return result;
        }

        public void BackupFrameSettings(IMarkerController controller, IFrameSettings settings)
        {
            // Stores the Clone result rather than the passed instance, overwriting any earlier
            // entry.
            frameSettingsBackups[controller] = (IFrameSettings) settings.Clone();
        }

        public void RestoreFrameSettings(IMarkerController controller, IFrameSettings targetSettings)
        {
            // Only when both the backup and the target are double-sided is the copy made through
            // the double-sided types.
            if (frameSettingsBackups[controller] is IDoubleSideFrameSettings sourceDoubleSide 
                && targetSettings is IDoubleSideFrameSettings targetDoubleSide)
            {
                sourceDoubleSide.CopySettingsTo(targetDoubleSide);
            }
            else
            {
                frameSettingsBackups[controller].CopySettingsTo(targetSettings);
            }

            // After removal, a second restore without a new backup throws KeyNotFoundException at
            // the indexer above.
            frameSettingsBackups.Remove(controller);
        }
    }
}
