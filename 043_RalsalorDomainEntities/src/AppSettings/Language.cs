/*
 * Language entity pairing a code with a display name; MediaFamily.Name matches Code against the
 * current UI culture name.
 */
namespace Ralsalor.Domain.Entities.AppSettings
{
    public class Language : ILanguage
    {
        public Language()
        {
        }

        public Language(string code, string name)
        {
            Code = code;
            Name = name;
        }

        public int Id { get; set; }

        public string Code { get; set; }

        public string Name { get; set; }
    }
}
