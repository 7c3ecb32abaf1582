/*
 * Base printer settings for the spooler print dialog, tracking dirty and custom state to decide
 * when stored settings are saved or reset. Derived classes set DeviceId and MediaDimensionId and
 * call MarkIsDirty on edits. ReloadSettings applies stored settings through IPrintSettingsService
 * and sets IsCustom when that apply returns false. Finish saves only while dirty, and the
 * ResetToDefault command is enabled while dirty or custom. Changing the print start row or column
 * publishes PrintSettingsChangedEvent.
 */
using Ralsalor.Core.Printing;
using Ralsalor.Core.TemplateSelectors;
using Ralsalor.Database.Core.Printing;
using Ralsalor.Domain.Entities.AppSettings;
using Prism.Commands;
using Prism.Events;
using Prism.Mvvm;
using Ralsalor.Common.Models;
using Ralsalor.Core.Events;
using Ralsalor.Printing.Services;

namespace Ralsalor.Printing.Spooling.Models;

public abstract class SpoolerPrintDialogPrinterSettings : BindableBase, IMarkerSheetPrintDialogPrinterSettings
{
    #region Vars

    private readonly IEventAggregator _eventAggregator;
    private readonly IPrintSettingsService _printSettingsService;

    private bool _dirty;
    private bool _custom;
    private int _printStartRow;
    private int _printStartColumn;
    private int _maxRow;
    private int _maxColumn;
    private int _deviceId;
    private int _mediaDimensionId;
    /// <summary>
    /// No access modifier, so this field is private.
    /// </summary>
    IResolution _resolution;

    #endregion

    #region Properties

    public abstract string DataTemplateName { get; }

    protected int DeviceId
    {
        get => _deviceId;
        set => _deviceId = value;
    }

    protected int MediaDimensionId
    {
        get => _mediaDimensionId;
        set => _mediaDimensionId = value;
    }

    /// <summary>
    /// Always false for spooler printers.
    /// </summary>
    public bool TearOffWarning => false;

    public IResolution Resolution
    {
        get { return _resolution; }
        set { _resolution = value; }
    }

    public DelegateCommand ResetToDefault { get; }

    #endregion

    #region Constructor

    protected SpoolerPrintDialogPrinterSettings(IEventAggregator eventAggregator,
        IPrintSettingsService printSettingsService)
    {
        _eventAggregator = eventAggregator;
        _printSettingsService = printSettingsService;
        // The IsDirty and IsCustom setters do not refresh the command, so code that changes them
        // must call RaiseCanExecuteChanged.
        ResetToDefault = new DelegateCommand(OnResetToDefaultExecute, OnResetToDefaultCanExecute);
    }

    #endregion

    #region Methods

    private void OnResetToDefaultExecute()
    {
        // Stored values are reset first, then reloaded into this object, which clears IsDirty.
        // Raising CanExecuteChanged last lets the button disable itself unless the reload reports
        // custom settings.
        _printSettingsService.ResetToDefault(DeviceId, MediaDimensionId);
        ReloadSettings();

        ResetToDefault.RaiseCanExecuteChanged();
    }

    private bool OnResetToDefaultCanExecute()
    {
        return IsDirty || IsCustom;
    }

    protected void ReloadSettings()
    {
        // This method does not refresh ResetToDefault. Callers other than the reset handler must
        // raise CanExecuteChanged themselves.
        IsCustom = !_printSettingsService.ApplyStoredSettingsTo(this, DeviceId, MediaDimensionId);
        IsDirty = false;
    }

    /// <summary>
    /// Start row and column are reset to 1 through the fields, which bypasses SetProperty, so no
    /// notification or settings event is raised. The parameters are unused here and are left for
    /// overrides.
    /// </summary>
    public virtual void Init(int deviceId, IMediaDimension mediaDimension, int maxRow, int maxColumn)
    {
        _printStartColumn = 1;
        _printStartRow = 1;
    }

    protected bool IsDirty
    {
        get { return _dirty; }
        set { SetProperty(ref _dirty, value); }
    }

    protected bool IsCustom
    {
        get { return _custom; }
        set { SetProperty(ref _custom, value); }
    }

    public int MaxRow
    {
        get => _maxRow;
        set => SetProperty(ref _maxRow, value);
    }

    public int MaxColumn
    {
        get => _maxColumn;
        set => SetProperty(ref _maxColumn, value);
    }

    /// <summary>
    /// Saves under the ids passed in, not DeviceId and MediaDimensionId. IsDirty is not cleared
    /// afterward.
    /// </summary>
    public void Finish(int deviceId, int mediaDimensionId)
    {
        if (IsDirty)
        {
            _printSettingsService.SaveSettingsFrom(this, deviceId, mediaDimensionId);
        }
    }

    protected void MarkIsDirty()
    {
        IsDirty = true;
        ResetToDefault.RaiseCanExecuteChanged();
    }

    #endregion

    #region Interface role

    public int PrintStartRow
    {
        get => _printStartRow;
        // Prism's SetProperty calls OnPrintPositionChanged only when the value actually changes.
        set => SetProperty(ref _printStartRow, value, OnPrintPositionChanged);
    }

    public int PrintStartColumn
    {
        get => _printStartColumn;
        set => SetProperty(ref _printStartColumn, value, OnPrintPositionChanged);
    }

    #endregion

    #region Events handlers

    private void OnPrintPositionChanged()
    {
        // Publishes true; the null-conditional skips publishing if GetEvent returns null.
        _eventAggregator.GetEvent<PrintSettingsChangedEvent>()?.Publish(true);
    }

    #endregion
}
