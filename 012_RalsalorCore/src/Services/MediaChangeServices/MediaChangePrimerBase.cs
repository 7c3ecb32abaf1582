/*
 * Serves as the base for media change primers: it turns the grid component settings of one area
 * into a MediaChangerAreaInfo, and offers empty Prepare and Restore hooks for subclasses to
 * override. The components with the highest locus form the text area, each other locus becomes an
 * extra area, and the order in which loci appear across the grid is recorded as well.
 */
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Ralsalor.Core.Attached;
using Ralsalor.Core.Controller;
using Ralsalor.Domain.Entities.AppSettings;
using System.Collections.Generic;
using System.Linq;

namespace Ralsalor.Core.Services.MediaChangeServices;

public abstract class MediaChangePrimerBase
{
    protected static MediaChangerAreaInfo GetSourceFrameInfo(int area, IList<decimal> rows,
        IList<decimal> columns, IList<IGridComponentSettings> gridComponentSettings)
    {
        // Rows and columns are copied, so later edits to the caller's lists do not reach the info.
        MediaChangerAreaInfo currentMediaChangeInfo = new(area) { Rows = rows.ToList(), Columns = columns.ToList() };

        // Max throws on an empty settings list, so at least one component is required.
        var textLocus = gridComponentSettings.Max(settings => settings.Locus);
        var textSettings = gridComponentSettings.Where(settings => settings.Locus == textLocus).ToList();
        textSettings.Rows();

        // Extras are added in ascending locus order, regardless of where they sit in the grid.
        foreach (var group in gridComponentSettings
                     .Where(settings => settings.Locus != textLocus)
                     .GroupBy(settings => settings.Locus)
                     .OrderBy(x => x.Key))
        {
            currentMediaChangeInfo.Extras.Add(new LocusAreaInfo()
            {
                Locus = group.Key,
                Positions = group
                    .Select(settings => new SettingsPosition(settings.Row, settings.Col, settings.Area)).ToList()
            });
        }

        currentMediaChangeInfo.TextArea = new LocusAreaInfo
        {
            Locus = textLocus,
            Positions = textSettings.Select(settings => new SettingsPosition(settings.Row, settings.Col, settings.Area))
                .ToList()
        };

        currentMediaChangeInfo.LocusOrder = GetLocusOrder(gridComponentSettings);

        return currentMediaChangeInfo;
    }

    private static IList<int> GetLocusOrder(IEnumerable<IGridComponentSettings> gridComponentSettings)
    {
        // Lists loci in the order first met when scanning column by column, top to bottom; for
        // example (col 0, row 1, locus 2), (col 0, row 0, locus 1), (col 1, row 0, locus 2) sorts
        // to loci 1, 2, 2 and gives [1, 2].
        return gridComponentSettings.OrderBy(settings => settings.Col)
            .ThenBy(settings => settings.Row)
            .ThenBy(settings => settings.Locus)
            .Select(settings => settings.Locus)
            .Distinct()
            .ToList();
    }

    /// <summary>
    /// Does nothing by default; derived primers override this hook and Restore as needed.
    /// </summary>
    public virtual void Prepare(MediaChangerInfo info, IMarkerController controller, IMedia source, IMedia target, int deviceId)
    {
    }

    public virtual void Restore(IMarkerController controller, IMedia source, IMedia target, int deviceId)
    {
    }
}
