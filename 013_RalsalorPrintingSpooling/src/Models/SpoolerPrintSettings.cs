/*
 * Print job settings for the spooler. The marker list and document template are fixed at
 * construction, and callers assign the device and DEVMODE buffer. Job options are copied in from
 * another IPrintSettings by Rewrite. FirstOnly, Copies, ReverseOrder and Range have private
 * setters, so Rewrite is the only way to change them. Until it runs they hold false, 0 and null.
 */
using System.Collections.Generic;
using Ralsalor.Core.Printing;
using Ralsalor.Core.Views;
using Ralsalor.Printing.Spooling.ViewModels;

namespace Ralsalor.Printing.Spooling.Models;

public class SpoolerPrintSettings : ISpoolerPrintSettings
{
    #region Vars

    private bool _firstOnly;
    private int _copies;
    private SortingMode _sortingMode;
    private bool _reverseOrder;
    /// <summary>
    /// Null until Rewrite assigns it.
    /// </summary>
    private IList<IPrintRange> _range;
    private IPrintDialogPrinterSettings _printerSettings;
    private ISpoolerDeviceViewModel _device;
    readonly string _documentTemplate;
    readonly IMarkerListWithSettings _markerListWithSettings;
    private byte[] _devMode;

    #endregion

    #region Constructor

    public SpoolerPrintSettings(IMarkerListWithSettings markerListWithSettings, string documentTemplate)
    {
        _markerListWithSettings = markerListWithSettings;
        _documentTemplate = documentTemplate;
    }

    #endregion

    #region Properties

    public bool FirstOnly
    {
        get => _firstOnly;
        private set => _firstOnly = value;
    }

    public int Copies
    {
        get => _copies;
        private set => _copies = value;
    }

    public SortingMode SortingMode
    {
        get => _sortingMode;
        set => _sortingMode = value;
    }

    public bool ReverseOrder
    {
        get => _reverseOrder;
        private set => _reverseOrder = value;
    }

    public IList<IPrintRange> Range
    {
        get => _range;
        private set => _range = value;
    }

    public IPrintDialogPrinterSettings PrinterSettings
    {
        get => _printerSettings;
        set => _printerSettings = value;
    }

    public ISpoolerDeviceViewModel Device
    {
        get { return _device; }
        set { _device = value; }
    }

    public string DocumentTemplate => _documentTemplate;

    public IMarkerListWithSettings MarkerListWithSettings => _markerListWithSettings;

    public byte[] DevMode
    {
        get => _devMode;
        set => _devMode = value;
    }

    #endregion

    #region Methods

    /// <summary>
    /// The settings argument must be non-null. Device, DevMode, DocumentTemplate and
    /// MarkerListWithSettings are not touched and keep their current values.
    /// </summary>
    public void Rewrite(IPrintSettings settings)
    {
        FirstOnly = settings.FirstOnly;
        Copies = settings.Copies;
        ReverseOrder = settings.ReverseOrder;
        Range = settings.Range;
        PrinterSettings = settings.PrinterSettings;
        SortingMode = settings.SortingMode;
    }

    #endregion
}
