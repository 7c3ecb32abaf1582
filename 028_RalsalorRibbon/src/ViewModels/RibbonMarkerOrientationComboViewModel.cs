using Prism.Commands;
using Prism.Events;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.ViewModels;
using Ralsalor.Ribbon.Properties;

namespace Ralsalor.Ribbon.ViewModels
{
    /// <summary>
    /// Orientation of the document's markers: horizontal or vertical, after any items passed in.
    /// The selection follows the orientation settings events.
    /// </summary>
    public class RibbonMarkerOrientationComboViewModel : RibbonComboViewModel<MarkerOrientation?>
    {
        public RibbonMarkerOrientationComboViewModel(DelegateCommand<MarkerOrientation?> command, IEventAggregator eventAggregator,
            params RibbonComboBoxItemViewModel<MarkerOrientation?>[] items)
            : base(150, null, command, eventAggregator, items)
        {
            Items.Add(new RibbonComboBoxItemViewModel<MarkerOrientation?>(Resources.MarkerOrientationHorizontal, MarkerOrientation.Horizontal));
            Items.Add(new RibbonComboBoxItemViewModel<MarkerOrientation?>(Resources.MarkerOrientationVertical, MarkerOrientation.Vertical));
        }
    }
}
