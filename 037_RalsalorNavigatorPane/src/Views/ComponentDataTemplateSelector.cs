using System.Windows;
using System.Windows.Controls;
using Ralsalor.Core.TemplateSelectors;

namespace Ralsalor.NavigatorPane.Views
{
    /// <summary>
    /// Picks the data template a component names through DataTemplateName from the resources
    /// around the component; components whose template is not found use DefaultTemplate.
    /// </summary>
    public class ComponentDataTemplateSelector : DataTemplateSelector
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
