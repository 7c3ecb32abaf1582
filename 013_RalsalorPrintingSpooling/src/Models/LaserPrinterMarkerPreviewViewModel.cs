/*
 * Wraps a marker controller so it can sit in one cell of a grid preview. It exposes the
 * controller's view and view model, a data template name fixed at construction, and a row and
 * column that can be changed later. View and ViewModel are null when the controller is null, and
 * ViewModelWidth falls back to 0 when there is no view model.
 */
using Ralsalor.Core.Controller;
using Ralsalor.Core.TemplateSelectors;
using Ralsalor.Core.ViewModels;
using Ralsalor.Core.Views;
using Ralsalor.Printing.Spooling.ViewModels;

namespace Ralsalor.Printing.LaserPrinters.Model
{
    public class LaserPrinterMarkerPreviewViewModel : IMarkerInGridPreviewViewModel
    {
        private readonly IMarkerController _markerController;
        private readonly string _dataTemplateName;
        private int _column;
        private int _row;

        public LaserPrinterMarkerPreviewViewModel(IMarkerController markerController, string dataTemplateName)
        {
            _markerController = markerController;
            _dataTemplateName = dataTemplateName;
        }

        public IMarkerView View => _markerController?.View;
        public IMarkerViewModel ViewModel => _markerController?.ViewModel;

        public virtual int ViewModelWidth
        {
            get
            {
                return ViewModel?.Width ?? 0;
            }
        }

        public string DataTemplateName
        {
            get { return _dataTemplateName; }
        }

        public int Column
        {
            get => _column;
            set => _column = value;
        }

        public int Row
        {
            get => _row;
            set => _row = value;
        }
    }
}
