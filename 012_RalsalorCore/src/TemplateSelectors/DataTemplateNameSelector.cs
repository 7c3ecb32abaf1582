using System.Windows;
using System.Windows.Controls;
namespace Ralsalor.Core.TemplateSelectors
{
    /// <summary>
    /// Picks the data template an item (a print page part, a navigator component, a cell data type)
    /// names through DataTemplateName from the resources around it, where the modules merge their
    /// templates; items whose template is not found (or that name none) use DefaultTemplate.
    /// </summary>
    public class DataTemplateNameSelector : DataTemplateSelector
    {
        public DataTemplate DefaultTemplate { get; set; }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            var templateName = (item as IDataTemplateNameProvider)?.DataTemplateName;
            if (templateName != null && container is FrameworkElement element && element.TryFindResource(templateName) is DataTemplate template)
            {
                return template;
            }

            return DefaultTemplate;
        }
    }
}
