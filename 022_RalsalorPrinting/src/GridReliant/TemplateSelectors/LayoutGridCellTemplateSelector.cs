/*
 * Picks a layout grid cell template: horizontal and vertical splitter view models get their own
 * templates, and every other non-null item gets the button template.
 */
using System.Windows;
using System.Windows.Controls;
using Ralsalor.Printing.GridReliant.ViewModel;

namespace Ralsalor.Printing.GridReliant.TemplateSelectors
{
    public class LayoutGridCellTemplateSelector : DataTemplateSelector
    {
        public DataTemplate ButtonDataTemplate { get; set; }
        public DataTemplate HorizontalSplitterDataTemplate { get; set; }
        public DataTemplate VerticalSplitterDataTemplate { get; set; }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            if (item == null) return null;

            // This is exact type equality, so a subclass of either splitter view model falls
            // through to ButtonDataTemplate.
            return item.GetType() == typeof(LayoutGridHorizontalSplitterViewModel) ? HorizontalSplitterDataTemplate : (
                item.GetType() == typeof(LayoutGridVerticalSplitterViewModel) ? VerticalSplitterDataTemplate : ButtonDataTemplate);
        }
    }
}
