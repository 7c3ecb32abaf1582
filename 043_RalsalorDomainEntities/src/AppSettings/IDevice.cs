/*
 * A device with an id, a code and an image name, linked to one marking mode and to a list of
 * media.
 */
using System.Collections.Generic;

namespace Ralsalor.Domain.Entities.AppSettings
{
    public interface IDevice
    {
        int Id { get; set; }
        string Code { get; set; }
        string ImageName { get; set; }
        IMarkingMode MarkingMode { get; set; }
        IList<IMedia> Medias { get; set; }
    }
}
