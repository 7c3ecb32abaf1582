/*
 * MediaChangerAreaInfo holds one area's row and column coordinates and its locus layout. Its
 * lookup methods turn the grid indexes of a locus's positions into those coordinates, and
 * MediaChangerInfo pairs a front area with a back area. MediaChangeService reports support only
 * for T-series printer ids and never asks for an update. It returns the navigator's existing
 * template content unchanged, and its UpdateComponents and Undo methods do nothing.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Norbeza.Core.Components.Enums;
using Norbeza.Core.Components.Models.Ralsalor.Concrete;
using Norbeza.Database.Core;
using Ralsalor.Core.Controller;
using Ralsalor.Core.Helpers;
using Ralsalor.Core.Views;
using Ralsalor.Domain.Entities.AppSettings;
using Prism.Ioc;

namespace Ralsalor.Core.Services.MediaChangeServices {
    public class MediaChangerAreaInfo {

        public int Area { get; }

        public IList<int> LocusOrder { get; set; }

        public LocusAreaInfo TextArea { get; set; }

        public IList<LocusAreaInfo> Extras { get; set; }

        public IList<decimal> Rows { get; set; } = new List<decimal>();

        public IList<decimal> Columns { get; set; } = new List<decimal>();

        public bool IsColumnExtrasOnly { get; set; }

        public MediaChangerAreaInfo(int area)
        {
            Area = area;
            LocusOrder = new List<int>();
            Extras = new List<LocusAreaInfo>();
        }

        /// <summary>
        /// Takes the distinct row indexes of the locus's positions, sorts them in ascending order
        /// and looks each one up in Rows. For example, positions in rows 2, 0 and 2 with Rows {5,
        /// 10, 15} give {5, 15}. An index past the end of Rows throws ArgumentOutOfRangeException.
        /// </summary>
        public decimal[] GetRowsFor(LocusAreaInfo areaInfo)
        {
            return areaInfo.Positions
                           .Select(position => position.Row).Distinct()
                           .OrderBy(i => i).Select(i => Rows[i]).ToArray();
        }

        /// <summary>
        /// Same as GetRowsFor, but uses column indexes and the Columns list.
        /// </summary>
        public decimal[] GetColumnsFor(LocusAreaInfo areaInfo)
        {
            return areaInfo.Positions
                           .Select(position => position.Column).Distinct()
                           .OrderBy(i => i).Select(i => Columns[i]).ToArray();
        }
    }

    public class MediaChangerInfo
    {
        public MediaChangerAreaInfo Front { get; set; }

        public MediaChangerAreaInfo Back { get; set; }
    }

    public class MediaChangeService : IMediaChangeService
    {

        #region Implementation of IMediaChangeService

        public bool IsSupported(int printerId, IMedia source, IMedia target)
        {
            // Only the printer id decides support; the source and target media are not inspected.
            return PrintersCodes.IsTSeriesPrinter(printerId);
        }

        public bool IsUpdateNeeded(IMedia target)
        {
            return false;
        }

        public string GenerateTemplate(IMedia source, IMedia target, INavigatorViewModelCore navigatorViewModelCore)
        {
            return navigatorViewModelCore.DocumentTemplateContent;
        }

        public void UpdateComponents(IMedia source, IMedia target, INavigatorViewModelCore navigatorViewModelCore)
        {
        }

        
        public void Undo(IMedia source, IMedia target, INavigatorViewModelCore navigatorViewModelCore)
        {
        }

        #endregion
    }
}
