using System.Collections.Generic;
using Prism.Events;
using Ralsalor.Core.DataImport;

namespace Ralsalor.DataImport.ViewModels.Steps
{
    /// <summary>
    /// Settings value typed as free text; it offers no options.
    /// </summary>
    public class TextSettingsValue : SettingsValue, ISettingsValue
    {
        private readonly IList<ComboOption> _options = new List<ComboOption>();

        public TextSettingsValue(IEventAggregator eventAggregator) : base(eventAggregator)
        {
        }

        public bool IsTextValue => true;

        public bool IsComboValue => false;

        public IList<ComboOption> Options => _options;
    }
}
