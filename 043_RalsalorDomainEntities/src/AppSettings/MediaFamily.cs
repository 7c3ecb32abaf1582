/*
 * Media family whose Name is chosen from its translations by the current UI culture.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Ralsalor.Domain.Entities.AppSettings
{
    public class MediaFamily : IMediaFamily
    {
        public MediaFamily()
        {
            Translations = new List<IMediaFamilyTranslation>();
        }

        public int Id { get; set; }

        public IList<IMediaFamilyTranslation> Translations { get; set; }

        /// <summary>
        /// Takes the first translation whose language code equals CurrentUICulture.Name exactly, so
        /// "de-DE" does not match a "de" entry; with no match the result is null.
        /// </summary>
        public string Name => Translations.FirstOrDefault(x => x.Language.Code == CultureInfo.CurrentUICulture.Name)
            ?.Description;

        public string ImageName { get; set; }
    }
}
