/*
 * State that wizard steps reach through their DataImportContext: target device and media, the
 * connection, grid sort and filter settings, added columns, marker settings and orientation.
 */
using Ralsalor.Core.DataImport;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Domain.Entities.AppSettings;
using System;
using System.Collections;
using System.Collections.Generic;
using Telerik.Windows.Data;

namespace Ralsalor.DataImport.ViewModels.Context
{
    public interface IDataImportContext
    {
        Int32 DeviceId { get; }

        IMedia Media { get; }

        IConnectionViewModel Connection { get; }

        IList<SortDescriptorProxy> SortDescriptors { get; set; }

        IList<FilterSetting> FilterDescriptors { get; set; }

        /// <summary>
        /// Has no setter, unlike the sort and filter lists, so any change goes through the list's
        /// own methods.
        /// </summary>
        IList<ColumnContext> AdditionalColumns { get; }

        IMarkerSettingsContextBase Settings { get; set; }

        MarkerOrientation MarkerOrientation { get; }
    }
}
