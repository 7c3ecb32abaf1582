/*
 * Holds a layout grid cell's position, spans, component settings and UI state. The constructor
 * copies placement from the settings once, so later changes to either side are not mirrored. A new
 * cell starts valid, unselected and not hovered.
 */
using Microsoft.Practices.Prism.ViewModel;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.ViewModels;

namespace Ralsalor.Printing.MkSeriesDevices.ViewModel
{
    public class LayoutGridCellViewModel : NotificationObject, ILayoutGridCellViewModel
    {
        public LayoutGridCellViewModel(IGridComponentSettings gridComponentSettings)
        {
            Row = gridComponentSettings.Row;
            Col = gridComponentSettings.Col;
            RowSpan = gridComponentSettings.RowSpan;
            ColSpan = gridComponentSettings.ColSpan;
            GridComponentSettings = gridComponentSettings;
            IsValid = true;
        }

        public int Row
        {
            get; set;
        }

        public int Col
        {
            get; set;
        }

        public int RowSpan
        {
            get;set;
        }

        public IGridComponentSettings GridComponentSettings
        {
            get;set;
        }

        public bool IsValid
        {
            get;set;
        }

        public int ColSpan
        {
            get; set;
        }

        public bool IsMouseOver
        {
            get; set;
        }

        /// <summary>
        /// CreateButton binds the toggle button's checked state to this property, so clicking the
        /// button updates it.
        /// </summary>
        public bool IsSelected
        {
            get; set;
        }
    }
}
