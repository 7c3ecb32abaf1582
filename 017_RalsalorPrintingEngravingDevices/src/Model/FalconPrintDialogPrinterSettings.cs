/*
 * View model for the Falcon print dialog's printer settings, bound through Prism's BindableBase.
 * Init seeds defaults from the media dimension, then lets the settings service apply stored values
 * and clears the dirty flag. Edits to the layout (start row, start column, matrix layout) publish
 * a PrintSettingsChangedEvent. Edits to offsets, speed and power mark the settings dirty instead.
 * ResetToDefault resets the stored values and applies them again, and Finish saves only when the
 * settings are dirty. Init must run before ResetToDefault, because the device and media ids that
 * command uses are captured there.
 */
using Prism.Mvvm;
using Ralsalor.Common.Models;
using Prism.Commands;
using Prism.Events;
using Ralsalor.Core.Events;
using Ralsalor.Database.Core.Printing;
using Ralsalor.Domain.Entities.AppSettings;
using Ralsalor.Printing.EngravingDevices.Properties;
using Ralsalor.Printing.Services;

namespace Ralsalor.Printing.EngravingDevices.Model
{
    public class FalconPrintDialogPrinterSettings : BindableBase, IFalconPrintDialogPrinterSettings
    {
        private readonly IEventAggregator m_EventAggregator;
        private readonly IPrintSettingsService m_PrintSettingsService;

        /// <summary>
        /// IsDirty tracks edits since the last apply; IsCustom holds the opposite of what
        /// ApplyStoredSettingsTo last returned.
        /// </summary>
        private bool m_IsDirty;
        private bool m_IsCustom;
        private bool m_CanChangeLayout;
        private int m_PrintStartRow;
        private int m_PrintStartColumn;
        private MatrixLayouts m_MatrixLayout;
        private decimal m_SheetLeftOffset;
        private decimal m_SheetTopOffset;
        private int m_PrintSpeed;
        private int m_PowerLevel;
        private int m_MaxRow;
        private int m_MaxColumn;
        private DelegateCommand m_ResetToDefault;
        /// <summary>
        /// Captured by Init and read by the reset command and ApplyCurrentPrinterSettings.
        /// </summary>
        private int m_DeviceId;
        private int m_MediaDimensionId;
        private IResolution m_Resolution;
        /// <summary>
        /// Initializes a new instance of the <see cref="FalconPrintDialogPrinterSettings" /> class.
        /// </summary>
        /// <param name="eventAggregator">The event aggregator.</param>
        /// <param name="printSettingsService">The print settings service.</param>
        /// <param name="resolution">The resolution.</param>
        public FalconPrintDialogPrinterSettings(
            IEventAggregator eventAggregator,
            IPrintSettingsService printSettingsService,
            IResolution resolution)
        {
            m_EventAggregator = eventAggregator;
            m_PrintSettingsService = printSettingsService;
            this.Resolution = resolution;

            // The command can run only while the settings are dirty or custom. After resetting and
            // applying the values again, it raises CanExecuteChanged so bound controls query that
            // condition again.
            m_ResetToDefault = new DelegateCommand(
                () =>
                    {
                        m_PrintSettingsService.ResetToDefault(m_DeviceId, this.m_MediaDimensionId);
                        // Applying again recomputes IsCustom and clears IsDirty after the reset.
                        ApplyCurrentPrinterSettings();
                        ResetToDefault.RaiseCanExecuteChanged();
                    },
                () => IsDirty || IsCustom);
        }

        public DelegateCommand ResetToDefault
        {
            get { return m_ResetToDefault; }
        }

        public string DataTemplateName
        {
            get
            {
                // Same constant FalconDeviceDetails assigns as its DataTemplateName.
                return TemplateNames.FalconPrintDialogPrinterSettings;
            }
        }

        public bool TearOffWarning
        {
            get { return false; }
        }
        public IResolution Resolution
        {
            get { return m_Resolution; }
            // Plain setter: unlike the other settable properties here, it raises no change
            // notification.
            set { m_Resolution = value; }
        }
        public int PrintStartRow
        {
            get { return m_PrintStartRow; }
            set
            {
                // SetProperty calls PublishPrintSetingsChange only when the value actually
                // changes, so assigning the current row publishes nothing; these layout edits
                // never set IsDirty.
                SetProperty(
                    ref m_PrintStartRow,
                    value,
                    PublishPrintSetingsChange,
                    nameof(PrintStartRow));
            }
        }

        public int PrintStartColumn
        {
            get { return m_PrintStartColumn; }
            set
            {
                SetProperty(
                    ref m_PrintStartColumn,
                    value,
                    PublishPrintSetingsChange,
                    nameof(PrintStartColumn));
            }
        }
        
        public int MaxRow
        {
            get => m_MaxRow;
            // Bounds taken from the media dimension in Init; changing them neither publishes an
            // event nor sets IsDirty.
            set => SetProperty(ref m_MaxRow, value, nameof(MaxRow));
        }

        public int MaxColumn
        {
            get => m_MaxColumn;
            set => SetProperty(ref m_MaxColumn, value, nameof(MaxColumn));
        }

        public MatrixLayouts MatrixLayout
        {
            get { return m_MatrixLayout; }
            set
            {
                SetProperty(
                    ref m_MatrixLayout,
                    value,
                    PublishPrintSetingsChange,
                    nameof(MatrixLayout));
            }
        }
        public void Init(int deviceId, IMediaDimension mediaDimension)
        {
            // Precondition: the dimension must implement IPglMediaDimension, or this cast throws.
            var dimension = (IPglMediaDimension)mediaDimension;

            // These assignments publish change events where values differ, and the power and speed
            // assignments set IsDirty. The ids must be stored before the final apply, which reads
            // them, and that apply clears IsDirty at the end.
            PrintStartRow = 1;
            PrintStartColumn = 1;
            MatrixLayout = MatrixLayouts.FillRow;
            MaxRow = dimension.Rows;
            MaxColumn = dimension.Columns;
            m_DeviceId = deviceId;
            m_MediaDimensionId = mediaDimension.Id;
            // A layout choice is offered only for media with more than one column; 3 columns gives
            // true, 1 gives false.
            CanChangeLayout = dimension.Columns > 1;
            // Defaults that the stored settings applied just below may overwrite.
            PowerLevel = 40;
            PrintSpeed = 30000; 
            ApplyCurrentPrinterSettings();
        }

        public bool CanChangeLayout
        {
            get { return m_CanChangeLayout; }
            // Private setter, so only Init decides whether the layout can change.
            private set { SetProperty(ref m_CanChangeLayout, value, nameof(CanChangeLayout)); }
        }

        public void Finish(int deviceId, int mediaDimensionId)
        {
            // Nothing is saved unless an edit happened after the last apply or reset.
            if (IsDirty)
            {
                m_PrintSettingsService.SaveSettingsFrom(this, deviceId, mediaDimensionId);
            }
        }

        private void ApplyCurrentPrinterSettings()
        {
            // Clearing IsDirty last makes the freshly applied state count as unedited, even if
            // applying changed offsets, speed or power through their setters.
            IsCustom = !m_PrintSettingsService.ApplyStoredSettingsTo(this, m_DeviceId, m_MediaDimensionId);
            IsDirty = false;
        }

        public bool IsDirty
        {
            get { return m_IsDirty; }
            set
            {
                // SetProperty returns true only on an actual change, so the command is re-queried
                // just when the flag flips.
                if (SetProperty(ref m_IsDirty, value, nameof(IsDirty)))
                {
                    ResetToDefault.RaiseCanExecuteChanged();
                }
            }
        }

        public bool IsCustom
        {
            get { return m_IsCustom; }
            set { SetProperty(ref m_IsCustom, value, nameof(IsCustom)); }
        }

        public decimal SheetLeftOffset
        {
            get { return m_SheetLeftOffset; }
            set
            {
                // Offsets, speed and power go through ValueChanged, marking the settings dirty
                // rather than publishing a settings-change event.
                SetProperty(
                    ref m_SheetLeftOffset,
                    value,
                    ValueChanged,
                    nameof(SheetLeftOffset));
            }
        }

        public decimal SheetTopOffset
        {
            get { return m_SheetTopOffset; }
            set
            {
                SetProperty(
                    ref m_SheetTopOffset,
                    value,
                    ValueChanged,
                    nameof(SheetTopOffset));
            }
        }

        public int PrintSpeed
        {
            get { return m_PrintSpeed; }
            set
            {
                SetProperty(
                    ref m_PrintSpeed,
                    value,
                    ValueChanged,
                    nameof(PrintSpeed));
            }
        }

        public int PowerLevel
        {
            get { return m_PowerLevel; }
            set
            {
                SetProperty(
                    ref m_PowerLevel,
                    value,
                    ValueChanged,
                    nameof(PowerLevel));
            }
        }
        private void ValueChanged()
        {
            IsDirty = true;
            // IsDirty's setter raises this only when the flag flips; this call also raises it when
            // IsDirty was already true.
            ResetToDefault.RaiseCanExecuteChanged();
        }

        private void PublishPrintSetingsChange()
        {
            // The null-conditional skips publishing if GetEvent returns null; the payload is
            // always true.
            m_EventAggregator.GetEvent<PrintSettingsChangedEvent>()?.Publish(true);
        }
    }
}
