/*
 * Provides a ribbon combo for choosing how printed items are separated. The options come from a
 * fixed map of CutOption values to localized labels. All five options are offered at construction.
 * Each non-null SelectedMarkingDocumentEvent rebuilds the list. Cut and Perforate are dropped when
 * the document's DeviceId equals PrintersCodes.Zebra.
 */
namespace Ralsalor.Printing.GridReliant.ViewModel
{
    using System.Collections.Generic;
    using System.Linq;
    using Business.Events;
    using Core;
    using Core.Helpers;
    using Core.ViewModels;
    using Domain.Entities;
    using Norbeza.Core.Components.Enums;
    using Prism.Commands;
    using Prism.Events;

    public class RibbonCutOptionComboViewModel : RibbonComboViewModel<CutOption?>
    {
        private readonly Dictionary<CutOption, string> _sources = new Dictionary<CutOption, string>
        {
            { CutOption.None, Properties.Resources.RibbonCutOptionNone },
            { CutOption.SolidLine, Properties.Resources.RibbonCutOptionSolidLine },
            { CutOption.Cut, Properties.Resources.RibbonCutOptionCut },
            { CutOption.Perforate, Properties.Resources.RibbonCutOptionPerforate },
            { CutOption.DashedLine, Properties.Resources.RibbonCutOptionDashedLine },
        };

        public RibbonCutOptionComboViewModel(DelegateCommand<CutOption?> command, IEventAggregator eventAggregator)
            : base(200, null, command, eventAggregator)
        {
            eventAggregator.GetEvent<SelectedMarkingDocumentEvent>()?.Subscribe(this.OnSelectedMarkingDocumentEvent);

            // Until the first document event arrives, the list holds every option whatever the
            // device.
            var sources = this._sources.Select(e => new RibbonComboBoxItemViewModel<CutOption?>(e.Value, e.Key)).ToList();
            this.Items.AddRange(sources);
        }

        private void OnSelectedMarkingDocumentEvent(IMarkingDocument e)
        {
            // A null document keeps the current items instead of clearing them.
            if (e == null)
            {
                return;
            }

            // New item objects are created on each event, so items from the previous list are
            // never reused.
            var sources = this._sources.Select(f => new RibbonComboBoxItemViewModel<CutOption?>(f.Value, f.Key))
                                       .ToList();
            if (e.DeviceId == PrintersCodes.Zebra)
            {
                // ToList copies the matches first; removing from the list while the Where query
                // still enumerated it would throw.
                foreach (var f in sources.Where(f => f.CommandParameter == CutOption.Cut || f.CommandParameter == CutOption.Perforate).ToList())
                {
                    sources.Remove(f);
                }
            }

            // Replaces the items wholesale, so switching from a Zebra document back to another
            // device restores Cut and Perforate.
            Items.Clear();
            Items.AddRange(sources);
        }
    }
}
