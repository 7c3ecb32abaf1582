/*
 * Drives one printer's contextual tab group on the ribbon. The constructor fixes the group name
 * from the printer id, takes the header from the device repository's code for that id or falls
 * back to the id as text, and subscribes to document selection. Each selection event sets IsActive
 * to whether the selected document targets this printer; a null document deactivates the group.
 * Every group shares one frozen brush.
 */
using System.Globalization;
using System.Windows.Media;
using Prism.Events;
using Prism.Mvvm;
using Ralsalor.Business.Events;
using Ralsalor.Core.ViewModels;
using Ralsalor.Domain.Entities;
using Ralsalor.Domain.Interfaces.AppSettings;

namespace Ralsalor.Ribbon.ViewModels
{
    /// <summary>
    /// Contextual ribbon group of one printer: its tabs carry the same name
    /// ("ContextualGroup" + printer id, as EditorRibbonTabViewModel sets it) and show while the
    /// selected document is for this printer. The header is the printer's code.
    /// </summary>
    public class PrinterContextualGroupViewModel : BindableBase, IRibbonContextualGroupViewModel
    {
        private const string GroupName = "ContextualGroup";

        /// <summary>
        /// Freezing makes the brush read-only, so one instance can be shared by every group and
        /// used across threads.
        /// </summary>
        private static readonly SolidColorBrush GroupColor = CreateGroupColor();

        private readonly int _printerId;
        private bool _isActive;

        public PrinterContextualGroupViewModel(IEventAggregator eventAggregator, IDeviceRepository deviceRepository, int printerId)
        {
            _printerId = printerId;
            // For printer 7 the name is "ContextualGroup7".
            Name = string.Format(CultureInfo.CurrentCulture, "{0}{1}", GroupName, printerId);
            Header = deviceRepository.GetById(printerId)?.Code ?? printerId.ToString(CultureInfo.CurrentCulture);

            // true keeps a strong reference, so the subscription stays alive as long as the
            // aggregator does.
            eventAggregator.GetEvent<SelectedMarkingDocumentEvent>().Subscribe(OnSelectedMarkingDocument, true);
        }

        public SolidColorBrush Color => GroupColor;

        public string Header { get; }

        public bool IsActive
        {
            get => _isActive;
            set => SetProperty(ref _isActive, value);
        }

        public string Name { get; }

        private void OnSelectedMarkingDocument(IMarkingDocument document)
        {
            IsActive = document != null && document.DeviceId == _printerId;
        }

        private static SolidColorBrush CreateGroupColor()
        {
            var brush = new SolidColorBrush(System.Windows.Media.Color.FromRgb(0xF0, 0x96, 0x09));
            brush.Freeze();
            return brush;
        }
    }
}
