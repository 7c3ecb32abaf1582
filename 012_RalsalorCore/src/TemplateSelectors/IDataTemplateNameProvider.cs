/*
 * Supplies the name of the data template that represents an object.
 */
namespace Ralsalor.Core.TemplateSelectors
{
    public interface IDataTemplateNameProvider
    {
        string DataTemplateName { get; }
    }
}
