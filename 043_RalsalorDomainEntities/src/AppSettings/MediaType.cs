/*
 * Media type with a code, a picture, a marking mode, translations and the dimensions that belong
 * to it.
 */
using System.Collections.Generic;

namespace Ralsalor.Domain.Entities.AppSettings
{
    public class MediaType : IMediaType
    {
        public MediaType()
        {
        }

        /// <summary>
        /// Sets IsContinous to true, while the parameterless constructor leaves it false; neither
        /// constructor creates the lists.
        /// </summary>
        public MediaType(string code)
        {
            Code = code;
            IsContinous = true;
        }

        public int Id { get; set; }

        public string Code { get; set; }

        public IPicture Picture { get; set; }

        public bool IsContinous { get; set; }

        public IMarkingMode MarkingMode { get; set; }

        public IList<IMediaTypeTranslation> Translations { get; set; }

        public IList<IMediaDimension> Dimensions { get; set; }
    }
}
