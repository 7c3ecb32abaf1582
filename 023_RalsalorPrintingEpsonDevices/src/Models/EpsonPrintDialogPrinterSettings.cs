/*
 * Holds the Epson print dialog settings for one device and media dimension and keeps them in step
 * with a print settings service. Init(deviceId, mediaDimension, maxRow) sets the start row, layout
 * and limits from the media and stores the ids. It then lets the service apply stored values and
 * clears the dirty flag. Offset edits mark the settings dirty, start-row and layout edits publish
 * a PrintSettingsChangedEvent, and Finish writes the values back only while dirty. The reset
 * command is enabled while the settings are dirty or custom.
 */
using Prism.Commands;
using Prism.Events;
using Prism.Mvvm;
using Ralsalor.Common.Models;
using Ralsalor.Core.Events;
using Ralsalor.Domain.Entities.AppSettings;
using Ralsalor.Printing.Services;

namespace Ralsalor.Printing.EpsonDevices.Models
{
    public class EpsonPrintDialogPrinterSettings : BindableBase, IEpsonPrintDialogPrinterSettings
    {
        private int _printStartRow;
        private decimal _matrixLeftOffset;
        private decimal _matrixTopOffset;
        private int _maxRow;
        private bool _isDirty;
        private bool _isCustom;
        private readonly IEventAggregator eventAggregator;
        private readonly IPrintSettingsService printSettingsService;
        private MatrixLayouts matrixLayout;
        private bool canChangeLayout;
        private readonly DelegateCommand resetToDefaultCommand;

        public EpsonPrintDialogPrinterSettings(IEventAggregator eventAggregator, IPrintSettingsService printSettingsService)
        {
            this.eventAggregator = eventAggregator;
            this.printSettingsService = printSettingsService;

            // CanReset is the guard, and the command refreshes its enabled state only when
            // RaiseCanExecuteChanged is called, which the IsDirty setter and
            // ResetToDefaultSettings do.
            resetToDefaultCommand = new DelegateCommand(ResetToDefaultSettings, CanReset);
        }

        public DelegateCommand ResetToDefault => resetToDefaultCommand;

        private void ResetToDefaultSettings()
        {
            // The service resets the stored values, then Init reloads them into this object;
            // IsCustom changes raise nothing on the command, so the explicit raise below updates
            // it when only IsCustom moved.
            printSettingsService.ResetToDefault(DeviceId, MediaDimensionId);
            Init();
            resetToDefaultCommand.RaiseCanExecuteChanged();
        }

        private bool CanReset()
        {
            return IsDirty || IsCustom;
        }

        protected int DeviceId { get; set; }

        protected int MediaDimensionId { get; set; }

        #region Implementation of IEpsonPrintDialogPrinterSettings

        public string DataTemplateName => "EpsonPrinterPrintDialog";

        #endregion

        #region IPrintDialogPrinterSettings Members

        public bool TearOffWarning => false;

        public IResolution Resolution { get; set; }

        public int PrintStartRow
        {
            get => _printStartRow;
            // SetProperty runs PublishPrintSettingsChanged only when the value really changes, and
            // these edits never mark the settings dirty.
            set => SetProperty(ref _printStartRow, value, PublishPrintSettingsChanged, nameof(PrintStartRow));
        }

        public MatrixLayouts MatrixLayout
        {
            get => matrixLayout;
            set => SetProperty(ref matrixLayout, value, PublishPrintSettingsChanged, nameof(MatrixLayout));
        }

        public bool CanChangeLayout
        {
            get => canChangeLayout;
            private set => SetProperty(ref canChangeLayout, value, nameof(CanChangeLayout));
        }

        public decimal MatrixLeftOffset
        {
            get => _matrixLeftOffset;
            // Offset edits mark the settings dirty, so Finish will save them, but they publish no
            // change event.
            set => SetProperty(ref _matrixLeftOffset, value, MarkIsDirty, nameof(MatrixLeftOffset));
        }

        public decimal MatrixTopOffset
        {
            get => _matrixTopOffset;
            set => SetProperty(ref _matrixTopOffset, value, MarkIsDirty, nameof(MatrixTopOffset));
        }

        public int MaxRow
        {
            get => _maxRow;
            set => SetProperty(ref _maxRow, value, nameof(MaxRow));
        }

        public void Init(int deviceId, IMediaDimension mediaDimension, int maxRow)
        {
            // The cast throws InvalidCastException for media that is not a matrix strip dimension;
            // Columns 2 gives RowOfTwoColumn and CanChangeLayout true, Columns 1 gives
            // RowOfOneColumn and false.
            var matrixMediaDimension = (IMatrixStripMediaDimension) mediaDimension;

            PrintStartRow = 1;
            MatrixLayout = matrixMediaDimension.Columns > 1 ? MatrixLayouts.RowOfTwoColumn : MatrixLayouts.RowOfOneColumn;
            MaxRow = maxRow;

            // The ids must be set before Init() below, because the service looks up stored
            // settings by DeviceId and MediaDimensionId.
            DeviceId = deviceId;
            MediaDimensionId = mediaDimension.Id;
            CanChangeLayout = matrixMediaDimension.Columns > 1;

            Init();
        }

        /// <summary>
        ///     Mark that something changed
        /// </summary>
        public void MarkIsDirty()
        {
            IsDirty = true;
        }

        public bool IsDirty
        {
            get => _isDirty;
            set
            {
                if (SetProperty(ref _isDirty, value, nameof(IsDirty)))
                {
                    resetToDefaultCommand.RaiseCanExecuteChanged();
                }
            }
        }

        public bool IsCustom
        {
            get => _isCustom;
            set => SetProperty(ref _isCustom, value, "IsCustom");
        }

        /// <summary>
        /// Saves under the ids passed in, not DeviceId and MediaDimensionId, and does nothing when
        /// nothing was marked dirty.
        /// </summary>
        public void Finish(int deviceId, int mediaDimensionId)
        {
            if (IsDirty)
            {
                printSettingsService.SaveSettingsFrom(this, deviceId, mediaDimensionId);
            }
        }

        #endregion

        private void Init()
        {
            // Custom means saved settings, not the defaults, were applied for this device and media.
            IsCustom = !printSettingsService.ApplyStoredSettingsTo(this, DeviceId, MediaDimensionId);
            // If the service sets offsets through the properties, MarkIsDirty fires, so clearing
            // the flag afterwards makes freshly loaded values count as unchanged.
            IsDirty = false;
        }

        private void PublishPrintSettingsChanged()
        {
            // Publishing is skipped if GetEvent yields null, and the payload is always true.
            eventAggregator.GetEvent<PrintSettingsChangedEvent>()?.Publish(true);
        }
    }
}
