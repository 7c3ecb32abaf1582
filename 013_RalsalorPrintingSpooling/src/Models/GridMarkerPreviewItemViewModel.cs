/*
 * Preview item that exposes a marker controller's View and ViewModel, read through the controller
 * on each access. It also carries a rotation angle and height fixed at construction, and a Column
 * and Row that callers set to place the item in a preview grid. These setters raise no change
 * notification.
 */
using Ralsalor.Core.Controller;
using Ralsalor.Core.ViewModels;
using Ralsalor.Core.Views;
using Ralsalor.Printing.Models;

namespace Ralsalor.Printing.Spooling.Models;

public class GridMarkerPreviewItemViewModel : IPreviewItemViewModel
{
    #region Vars

    private readonly IMarkerController _markerController;
    private readonly int _rotateAngle;
    private readonly int _height;

    private int _column;
    private int _row;

    #endregion

    #region Constructor

    public GridMarkerPreviewItemViewModel(IMarkerController markerController, int rotateAngle, int height)
    {
        _markerController = markerController;
        _rotateAngle = rotateAngle;
        _height = height;
    }

    #endregion

    #region Properties

    public IMarkerView View => _markerController.View;
    public IMarkerViewModel ViewModel => _markerController.ViewModel;
    public int RotateAngle => _rotateAngle;
    public int Height => _height;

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
