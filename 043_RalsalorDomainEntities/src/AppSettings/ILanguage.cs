/*
 * A language with an id, a code and a name; each translation refers to one.
 */
namespace Ralsalor.Domain.Entities.AppSettings
{
    public interface ILanguage
    {
        int Id { get; set; }
        string Code { get; set; }
        string Name { get; set; }
    }
}
