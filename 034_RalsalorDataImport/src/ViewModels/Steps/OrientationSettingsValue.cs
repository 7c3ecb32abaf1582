/*
 * Offers every Orientation value as a combo option except the two mirror values.
 */
using Norbeza.Core.Components.Enums;
using Prism.Events;
using System.Resources;

namespace Ralsalor.DataImport.ViewModels.Steps
{
    public class OrientationSettingsValue : EnumSettingsValue<Orientation>
    {
        public OrientationSettingsValue(IEventAggregator eventAggregator, ResourceManager resourceManager) 
            : base(eventAggregator, resourceManager) 
        {
        }

        /// <summary>
        /// Called from the base constructor, so it relies only on its argument.
        /// </summary>
        protected override bool Filter(Orientation item)
        {
            return item != Orientation.MirrorBottomUp && item != Orientation.MirrorLeftRight;
        }
    }
}
