/*
 * Device entity with a code, an image name, a marking mode and the list of media it takes.
 */
using System.Collections.Generic;

namespace Ralsalor.Domain.Entities.AppSettings
{
    public class Device : IDevice
    {
        public Device()
        {
        }

        /// <summary>
        /// Sets only Code and leaves Medias null.
        /// </summary>
        public Device(string code)
        {
            Code = code;
        }

        public int Id { get; set; }

        public string Code { get; set; }

        public string ImageName { get; set; }

        public IMarkingMode MarkingMode { get; set; }

        public IList<IMedia> Medias { get; set; }
    }
}
