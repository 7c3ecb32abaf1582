using System.Windows;
using System.Windows.Controls;
using Ralsalor.Core.TemplateSelectors;

namespace Ralsalor.Printing.View
{
    /// <summary>
    /// Picks the data template a print page part (printer, settings, preview, zoom, navigation,
    /// summary, marker preview) names through DataTemplateName from the application resources, where
    /// each printer family's module merges its templates; parts whose template is not found (a
    /// T-series printer or marker preview names none) use DefaultTemplate.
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
