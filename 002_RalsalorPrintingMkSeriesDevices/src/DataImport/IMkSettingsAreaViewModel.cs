/*
 * Describes the view model behind the MK data import settings area. Init receives the columns,
 * component settings, settings context and media. The other members expose what the area displays:
 * marker size, background, corner radius, media and overlay shapes, foreground colour, editable
 * grid components, canvas images and double-header state. SideChangedCommand carries an int side
 * value.
 */
#region

using System.Collections.Generic;
using System.Collections.ObjectModel;
using Ralsalor.Core;
using Ralsalor.Core.DataImport;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.TemplateSelectors;
using Ralsalor.Core.Views.Behavior;
using Ralsalor.Domain.Entities.AppSettings;

#endregion

namespace Ralsalor.Printing.MkSeriesDevices.DataImport
{
    public interface IMkSettingsAreaViewModel : ISettingsAreaViewModel, IDataTemplateNameProvider
    {
        void Init(IColumnsViewModel columns, IList<IComponentSettings> settings,
            IMkSettingsContext settingsContext, IMedia media);

        ObservableCollection<IMarkerSettingsViewModel> Settings { get; }
        int MarkerWidth { get; }
        int MarkerHeight { get; }
        string MarkerBackground { get; }
        int CanvasCornerRadius { get; }
        string MediaShape { get; }
        string OverlayShape { get; }
        string ForegroundColor { get; }
        ObservableCollection<IGridMarkerSettingsViewModel> EditableComponents { get; }
        ObservableCollection<IMarkerCanvasImageViewModel> Images { get; }
        bool IsDoubleHeader { get; }
        StructDelegateCommand<int> SideChangedCommand { get; }
        
        /// <summary>
        /// Returns the index of the given column view model.
        /// </summary>
        int GetColumnIndex(IRadColumnViewModel columnViewModel);
    }
}
