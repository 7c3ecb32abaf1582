using System;
using System.Collections.Generic;
using System.Linq;
using Prism.Mvvm;
using Ralsalor.Core.Events;
using Ralsalor.Core.Printing;
using Ralsalor.Printing.Models;

namespace Ralsalor.Printing.Spooling.ViewModels;

/// <summary>
/// A Windows print queue shown as a device. Such devices are listed by the spooler printing
/// service, not found by a device search, so they have no connector and no device details; the
/// subclass checks the queue and sets IsValid, page size and origin.
/// </summary>
public abstract class SpoolerDeviceViewModel : BindableBase, ISpoolerDeviceViewModel
{
    #region Vars

    private readonly IRalsalorPrintQueue _queue;
    private readonly int _uniqId;

    private bool _isValid;
    private bool _isError;
    private bool _isPrinting;
    private bool _isProcessing;
    private bool _isDefault;
    private string _errorMessage;
    private DateTime _lastResponsive;
    private double _pageWidth;
    private double _pageHeight;
    private double _printerOriginVertical;
    private double _printerOriginHorizontal;

    #endregion

    #region Constructor

    protected SpoolerDeviceViewModel(IRalsalorPrintQueue queue)
    {
        _queue = queue;
        // The full name tells queues of different print servers apart.
        _uniqId = queue.FullName.GetHashCode();
        _lastResponsive = DateTime.Now;
    }

    #endregion

    #region Properties

    public abstract string DataTemplateName { get; }

    public abstract int DeviceId { get; }

    public abstract bool ForceLandscape { get; }

    public IRalsalorPrintQueue Queue => _queue;

    public bool IsValid
    {
        get => _isValid;
        protected set => SetProperty(ref _isValid, value);
    }

    public double PageWidth
    {
        get => _pageWidth;
        set => SetProperty(ref _pageWidth, value);
    }

    public double PageHeight
    {
        get => _pageHeight;
        set => SetProperty(ref _pageHeight, value);
    }

    public double PrinterOriginVertical
    {
        get => _printerOriginVertical;
        set => SetProperty(ref _printerOriginVertical, value);
    }

    public double PrinterOriginHorizontal
    {
        get => _printerOriginHorizontal;
        set => SetProperty(ref _printerOriginHorizontal, value);
    }

    public int UniqId => _uniqId;

    /// <summary>
    /// A listed queue is installed, so it counts as online; the spooler holds the jobs.
    /// </summary>
    public bool IsOnline => true;

    /// <summary>
    /// Queues carry no device code.
    /// </summary>
    public int DeviceCode => 0;

    public string Name => _queue.Name;

    /// <summary>
    /// The full queue name, which the print ticket converter takes as the printer name.
    /// </summary>
    public string ModelName => _queue.FullName;

    public bool IsPrinting
    {
        get => _isPrinting;
        private set => SetProperty(ref _isPrinting, value);
    }

    public bool IsError
    {
        get => _isError;
        protected set => SetProperty(ref _isError, value);
    }

    public bool IsProcessing
    {
        get => _isProcessing;
        set => SetProperty(ref _isProcessing, value);
    }

    /// <summary>
    /// Spooler printers report no ribbon.
    /// </summary>
    public bool IsRibbonValid => true;

    public string RibbonName => string.Empty;

    public int RibbonAmountInPercentages => 0;

    public string ErrorMessage
    {
        get => _errorMessage;
        private set => SetProperty(ref _errorMessage, value);
    }

    public IPrinterConnector Connector => null;

    public IDeviceDetails DeviceDetails => null;

    public DateTime LastResponsive
    {
        get => _lastResponsive;
        private set => SetProperty(ref _lastResponsive, value);
    }

    public bool IsDefault
    {
        get => _isDefault;
        set => SetProperty(ref _isDefault, value);
    }

    #endregion

    #region Methods

    /// <summary>
    /// Queues are not found by a device search, so they never get device details.
    /// </summary>
    public void Update(IDeviceDetails deviceDetails)
    {
        throw new NotSupportedException();
    }

    public void Update(IPrinterStatus printerStatus)
    {
        IsPrinting = printerStatus.IsPrinting;
        IsError = printerStatus.IsError;
        ErrorMessage = printerStatus.ErrorMessage;
        LastResponsive = DateTime.Now;
    }

    public void UpdateImmediateError(ImmediateDeviceErrorInformationEventArgs args)
    {
        IsError = args.IsError;
        ErrorMessage = args.ErrorMessage;
    }

    /// <summary>
    /// Returns null when a device with the same UniqId is already listed, so nothing is added twice.
    /// </summary>
    public IDeviceViewModel ProcessAddNew(IEnumerable<IDeviceViewModel> existingPrinters)
    {
        return existingPrinters.Any(x => x.UniqId == UniqId) ? null : this;
    }

    #endregion
}
