/*
 * Holds the laser print dialog's editable state: two sheet offsets that mark the settings dirty
 * when changed, and a header label whose text is checked against a box sized from the ACM header.
 * Init must run before validation, because it sets the header's visibility and box size and then
 * reloads the stored settings. Validation runs through the IDataErrorInfo indexer. Each query
 * measures the header text and publishes the header content and a validity flag through the event
 * aggregator.
 */
using Prism.Events;
using Ralsalor.Database.Core.Printing;
using Ralsalor.Domain.Entities;
using Ralsalor.Domain.Entities.AppSettings;
using Ralsalor.Core.Events;
using Ralsalor.Printing.Services;
using Ralsalor.Printing.Spooling.Events;
using Ralsalor.Printing.Spooling.Models;
using System.ComponentModel;
using Ralsalor.Printing.Spooling.Properties;
using System.Drawing;
using Ralsalor.Common.Models;
using Ralsalor.Core;

namespace Ralsalor.Printing.LaserPrinters.Model
{
    public class LaserPrintDialogPrinterSettings : SpoolerPrintDialogPrinterSettings, ILaserPrintDialogPrinterSettings, IDataErrorInfo
    {
        #region Fields

        private readonly IEventAggregator _eventAggregator;

        private decimal _sheetLeftOffset;
        private decimal _sheetTopOffset;
        private string _headerLabelContent;

        private bool _isHeaderLabelVisible;

        /// <summary>
        /// Width and height of the header box used for measuring; both stay zero unless Init
        /// received an ACM dimension.
        /// </summary>
        private int _columns;
        private int _rows;

        #endregion

        public override string DataTemplateName
        {
            get { return "LaserPrintDialogPrinterSettingsTemplate"; }
        }

        public decimal SheetLeftOffset
        {
            get { return _sheetLeftOffset; }
            // Offset changes also run MarkIsDirty, while the header properties only raise change
            // notification.
            set { SetProperty(ref _sheetLeftOffset, value, MarkIsDirty, nameof(SheetLeftOffset)); }
        }

        public decimal SheetTopOffset
        {
            get { return _sheetTopOffset; }
            set { SetProperty(ref _sheetTopOffset, value, MarkIsDirty, nameof(SheetTopOffset)); }
        }

        #region Overrides

        /// <inheritdoc />
        public override void Init(int deviceId, IMediaDimension mediaDimension, int maxRow, int maxColumn)
        {
            base.Init(deviceId, mediaDimension, maxRow, maxColumn);

            // Reset first, so a dimension that is not ACM leaves the header hidden and skips
            // validation.
            IsHeaderLabelVisible = false;

            DeviceId = deviceId;
            MediaDimensionId = mediaDimension.Id;
            MaxRow = maxRow;
            MaxColumn = maxColumn;

            if (mediaDimension is IAcmMediaDimension acm)
            {
                IsHeaderLabelVisible = true;
                // The header size is scaled by 1.2 and truncated; e.g. a HeaderWidth of 100 gives
                // a box 120 wide.
                _columns = (int)(acm.HeaderWidth * 1.2);
                _rows = (int)(acm.HeaderHeight * 1.2);
            }

            ReloadSettings();
        }

        #endregion

        #region Properties

        public string HeaderLabelContent
        {
            get { return _headerLabelContent; }
            set { SetProperty(ref _headerLabelContent, value, nameof(HeaderLabelContent)); }
        }

        public bool IsHeaderLabelVisible
        {
            get { return _isHeaderLabelVisible; }
            set { SetProperty(ref _isHeaderLabelVisible, value, nameof(IsHeaderLabelVisible)); }
        }

        public LaserPrintDialogPrinterSettings(IPrintSettingsService printSettingsService, IEventAggregator eventAggregator, IResolution resolution) : base(eventAggregator, printSettingsService)
        {
            _eventAggregator = eventAggregator;
            Resolution = resolution;
        }

        #endregion

        #region IDataErrorInfo members

        public string this[string columnName]
        {
            get
            {
                // Only HeaderLabelContent is validated; any other property name yields an empty
                // error.
                var error = columnName == nameof(HeaderLabelContent) ? GetValidationError() : string.Empty;

                if (string.IsNullOrEmpty(error))
                {
                    // Header text is broadcast only when it passes, so text that is too long or
                    // too high is not published.
                    _eventAggregator.GetEvent<PageHeaderContentChangedEvent>()?.Publish(_headerLabelContent);
                }

                // The validity flag is published on every indexer call, and it is true for
                // properties that are not checked.
                _eventAggregator.GetEvent<PrintDialogPrinterSettingsValidationInfoEvent>()?.Publish(string.IsNullOrEmpty(error));
                return error;
            }
        }

        private string GetValidationError()
        {
            // Hidden headers always pass, which also avoids building a bitmap from the zero sizes
            // left when Init saw no ACM dimension.
            if (!IsHeaderLabelVisible)
            {
                return string.Empty;
            }

            var font = new Font("Arial", 28);
            var labelWidth = _columns;
            var labelHeight = _rows;

            // Text is measured at 28 points on a graphics object over a bitmap of the box size.
            // Width is checked first, so text that is both too long and too high reports only the
            // length error.
            var textSize = Graphics.FromImage(new Bitmap(labelWidth, labelHeight)).MeasureString(HeaderLabelContent, font);

            if (textSize.Width >= labelWidth)
            {
                return Resources.ErrorTooLongHeaderContent;
            }

            if (textSize.Height >= labelHeight)
            {
                return Resources.ErrorTooHighHeaderContent;
            }

            return string.Empty;
        }

        public string Error
        {
            get { return null; }
        }

        #endregion

        /// <summary>
        /// These explicit interface members forward to the inherited start row and column.
        /// </summary>
        int ILaserPrintDialogPrinterSettings.PrintStartRow
        {
            get { return PrintStartRow; }
            set { PrintStartRow = value; }
        }

        int ILaserPrintDialogPrinterSettings.PrintStartColumn
        {
            get { return PrintStartColumn; }
            set { PrintStartColumn = value; }
        }
    }
}
