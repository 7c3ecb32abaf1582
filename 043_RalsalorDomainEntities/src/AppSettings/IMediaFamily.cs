/*
 * A media family with an image, a read-only name and translated descriptions.
 */
using System.Collections.Generic;

namespace Ralsalor.Domain.Entities.AppSettings
{
    public interface IMediaFamily
    {
        int Id { get; set; }
        string Name { get; }
        string ImageName { get; set; }
        IList<IMediaFamilyTranslation> Translations { get; set; }
    }
}
