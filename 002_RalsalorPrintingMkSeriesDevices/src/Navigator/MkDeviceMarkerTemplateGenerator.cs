/*
 * Looks up a media record by id, or takes one directly for imports, and hands template building to
 * the first injected template builder that reports support for that media. The builders' array
 * order decides which one wins when several match. When none matches, both methods return null
 * rather than throwing.
 */
using System.Linq;
using Ralsalor.Core.Models;
using Ralsalor.Domain.Entities.AppSettings;
using Ralsalor.Domain.Interfaces.AppSettings;
using Ralsalor.Printing.GridReliant.Navigator;
using Ralsalor.Printing.GridReliant.Navigator.TemplateBuilders;

namespace Ralsalor.Printing.MkSeriesDevices.Navigator
{
    public class MkDeviceMarkerTemplateGenerator : IMkDeviceMarkerTemplateGenerator
    {
        private readonly IMediaRepository _mediaRepository;
        private readonly ITemplateBuilder[] _templateBuilders;

        public MkDeviceMarkerTemplateGenerator(IMediaRepository mediaRepository, ITemplateBuilder[] templateBuilders)
        {
            _mediaRepository = mediaRepository;
            _templateBuilders = templateBuilders;
        }
            
        public string CreateDefaultTemplate(int mediaId, int deviceId, LayoutGridModel layoutGrid, bool autoSizeFont)
        {
            var media = _mediaRepository.GetById(mediaId);

            // FirstOrDefault plus the null-conditional call make an unsupported media yield a null
            // template string instead of an exception.
            return _templateBuilders.FirstOrDefault(x => x.IsSupported(media))?.BuildTemplate(media, deviceId, layoutGrid, autoSizeFont);
        }

        public string CreateImportTemplate(int rows, int backRows, IMedia media, int deviceId, bool doubleSide)
        {
            // Import grids always use a single column on both front and back, so only the row
            // counts and the double-side flag vary.
            var grid = new LayoutGridModel(rows, 1, backRows, 1, doubleSide);

            // Auto-size font is always off for imported templates, unlike the default-template
            // path where the caller chooses.
            return _templateBuilders.FirstOrDefault(x => x.IsSupported(media))?.BuildTemplate(media, deviceId, grid, false);
        }
    }
}
