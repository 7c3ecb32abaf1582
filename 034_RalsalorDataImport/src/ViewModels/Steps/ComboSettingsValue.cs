/*
 * Settings value that offers a fixed set of choices and flags itself as a combo value, not a text
 * value.
 */
using System.Collections.Generic;
using System.Linq;
using Prism.Events;
using Ralsalor.Core.DataImport;

namespace Ralsalor.DataImport.ViewModels.Steps
{
	public class ComboSettingsValue : SettingsValue, ISettingsValue
	{
		#region private

		private readonly IList<ComboOption> _options;

		#endregion

		#region Constructor
		public ComboSettingsValue(IEventAggregator eventAggregator, IDictionary<string, string> options) : base(eventAggregator)
		{
			// Each dictionary entry becomes a ComboOption of its key and value, in the
			// dictionary's enumeration order.
			_options = options.Select(e => new ComboOption(e.Key, e.Value)).ToList();
		}

		/// <summary>
		/// Derived types start with no options.
		/// </summary>
		protected ComboSettingsValue(IEventAggregator eventAggregator) : base(eventAggregator)
		{
			_options = new List<ComboOption>();
		}
		#endregion

		#region Properties

		public bool IsTextValue => false;

		public bool IsComboValue => true;

		public IList<ComboOption> Options => _options;

		#endregion
	}
}
