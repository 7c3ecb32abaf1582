using Prism.Commands;
using Prism.Events;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.ViewModels;
using Ralsalor.Ribbon.Properties;

namespace Ralsalor.Ribbon.ViewModels
{
    /// <summary>
    /// Text rendering of the document: standard or extent, after any items passed in. The
    /// selection follows the rendering settings events.
    /// </summary>
    public class RibbonRenderingOptionComboViewModel : RibbonComboViewModel<RenderingOption?>
    {
        public RibbonRenderingOptionComboViewModel(DelegateCommand<RenderingOption?> command, IEventAggregator eventAggregator,
            params RibbonComboBoxItemViewModel<RenderingOption?>[] items)
            : base(150, null, command, eventAggregator, items)
        {
            Items.Add(new RibbonComboBoxItemViewModel<RenderingOption?>(Resources.RenderingOptionStandard, RenderingOption.Standard));
            Items.Add(new RibbonComboBoxItemViewModel<RenderingOption?>(Resources.RenderingOptionExtent, RenderingOption.Extent));
        }
    }
}
