/*
 * Fills a ribbon combo box with devices each time a media settings-changed event arrives, keeping
 * only devices whose Id appears in the supported printers list. Each device becomes an item
 * labelled with its Code, with a 32-pixel image path, and replaces the previous items.
 */
using System;
using System.Linq;
using Prism.Commands;
using Prism.Events;
using Ralsalor.Core;
using Ralsalor.Core.Events;
using Ralsalor.Core.Helpers;
using Ralsalor.Core.ViewModels;
using Ralsalor.Domain.Entities.AppSettings;

namespace Ralsalor.Ribbon.ViewModels
{
    public class RibbonDevicesComboViewModel : RibbonComboViewModel<IDevice>
    {
        public RibbonDevicesComboViewModel(DelegateCommand<IDevice> command, IEventAggregator eventAggregator)
            : base(200, null, command, eventAggregator)
        {
            eventAggregator.GetEvent<SettingsChangedEvent<IMedia>>()?.Subscribe(OnSettingsChanged);
        }

        private void OnSettingsChanged(IMedia e)
        {
            // The query is lazy, so it runs only when AddRange enumerates it, after Clear.
            var items = e.Devices.Where(d => PrintersCodes.SupportedPrinters().Contains(d.Id))
                .Select(x => new RibbonComboBoxItemViewModel<IDevice>(x.Code, x)
                {
                    LargeImage = $"/{Constants.ApplicationName};component/Assets/Images/32/{x.ImageName}"
                });

            // Clearing first means each event replaces the items instead of adding to them, and an
            // event with no supported devices leaves the list empty.
            Items.Clear();
            Items.AddRange(items);
        }
    }
}
