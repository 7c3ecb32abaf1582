/*
 * Font-width settings value that leaves out Condensed: Filter returns false only for that member,
 * so every other FontWidth passes.
 */
using System.Resources;
using Prism.Events;
using Norbeza.Core.Components.Enums;

namespace Ralsalor.DataImport.ViewModels.Steps
{
	public class FontWidthSettingsValue : EnumSettingsValue<FontWidth>
	{
		public FontWidthSettingsValue(IEventAggregator eventAggregator, ResourceManager resourceManager)
			: base(eventAggregator, resourceManager)
		{
		}

		protected override bool Filter(FontWidth item)
		{
			return item != FontWidth.Condensed;		
		}
	}
}
