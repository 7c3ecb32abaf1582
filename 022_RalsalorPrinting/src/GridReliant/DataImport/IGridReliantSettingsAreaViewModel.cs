/*
 * Interface of a settings area view model: Init hands it the import columns, the component
 * settings, the grid settings context, the media and the marker orientation, and its read-only
 * members expose the marker's size, colors, shapes, editable components and images for a view to
 * bind, together with a side-change command and a column-index lookup.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Ralsalor.Core;
using Ralsalor.Core.DataImport;
using MarkerOrientation = Ralsalor.Core.MarkerComponents.MarkerOrientation;
using Ralsalor.Core.TemplateSelectors;
using Ralsalor.Core.Views.Behavior;
using Ralsalor.Domain.Entities.AppSettings;

namespace Ralsalor.Printing.GridReliant.DataImport
{
    public interface IGridReliantSettingsAreaViewModel : ISettingsAreaViewModel, IDataTemplateNameProvider
    {
        void Init(IColumnsViewModel columns, IList<IComponentSettings> settings,
            IGridReliantSettingsContext settingsContext, IMedia media, MarkerOrientation markerOrientation);

        ObservableCollection<IMarkerSettingsViewModel> Settings { get; }
        int MarkerWidth { get; }
        int MarkerHeight { get; }
        string MarkerBackground { get; }
        string MediaShape { get; }
        string OverlayShape { get; }
        string ForegroundColor { get; }
        ObservableCollection<IGridMarkerSettingsViewModel> EditableComponents { get; }
        ObservableCollection<IMarkerCanvasImageViewModel> Images { get; }
        bool IsDoubleHeader { get; }
        /// <summary>
        /// The command's parameter is an int.
        /// </summary>
        StructDelegateCommand<int> SideChangedCommand { get; }

        /// <summary>
        /// Returns the index of the given grid column view model.
        /// </summary>
        int GetColumnIndex(IRadColumnViewModel columnViewModel);
    }
}
