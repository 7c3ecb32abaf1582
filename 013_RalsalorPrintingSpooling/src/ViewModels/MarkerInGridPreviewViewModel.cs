using Ralsalor.Core.Controller;
using Ralsalor.Core.ViewModels;
using Ralsalor.Core.Views;

namespace Ralsalor.Printing.Spooling.ViewModels;

/// <summary>
/// Preview of one marker copy in its cell of the sheet grid. Column and Row are set when the
/// markers are placed on the sheet.
/// </summary>
public class MarkerInGridPreviewViewModel : IMarkerInGridPreviewViewModel
{
    #region Vars

    private readonly IMarkerController _markerController;
    private readonly string _dataTemplateName;
    private int _column;
    private int _row;

    #endregion

    #region Constructor

    public MarkerInGridPreviewViewModel(IMarkerController markerController, string dataTemplateName)
    {
        _markerController = markerController;
        _dataTemplateName = dataTemplateName;
    }

    #endregion

    #region Properties

    public IMarkerView View => _markerController.View;

    public IMarkerViewModel ViewModel => _markerController.ViewModel;

    public int ViewModelWidth => ViewModel.Width;

    public string DataTemplateName => _dataTemplateName;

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

    #endregion
}
