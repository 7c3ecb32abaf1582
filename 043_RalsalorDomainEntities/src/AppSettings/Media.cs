/*
 * Media entity linking a color, a dimension, a family and a picture with lists of devices,
 * translations and codes. The parameterless constructor sets the finish to None and creates empty
 * lists. Code is built from the code list and not stored.
 */
using System.Collections.Generic;
using System.Linq;

namespace Ralsalor.Domain.Entities.AppSettings
{
    public class Media : IMedia
    {
        #region Constructors

        public Media()
        {
            Finish = ColorFinish.None;
            Translations = new List<IMediaTranslation>();
            Devices = new List<IDevice>();
            Codes = new List<IMediaCode>();
        }

        /// <summary>
        /// Chains to the parameterless constructor so the lists exist before color, dimension and
        /// GID number are set.
        /// </summary>
        public Media(IMediaColor color, IMediaDimension mediaDimension, int gidNumber) : this()
        {
            Color = color;
            MediaDimension = mediaDimension;
            GidNumber = gidNumber;
        }

        #endregion

        #region Properties

        public int Id { get; set; }

        /// <example>
        ///     <code>
        ///         Media.Code => "LUG065H17CL(M), LUG065H17CL(M)_, LUG065H17CL(M)_M, LUG065H17CL(M)_N"
        ///     </code>
        /// </example>
        public string Code
        {
            // Joins each entry's code with a comma and a space. An empty list gives an empty
            // string, and a null list assigned through the setter makes Select throw.
            get => string.Join(", ", Codes.Select(i => i.Code));
        }

        public int GidNumber { get; set; }

        public bool IsStandard { get; set; }

        public bool HalogenFree { get; set; }

        public string ImageName { get; set; }

        public ColorFinish Finish { get; set; }

        public IMediaColor Color { get; set; }

        public IMediaFamily Family { get; set; }

        public IMediaDimension MediaDimension { get; set; }

        public IPicture Picture { get; set; }

        public IList<IDevice> Devices { get; set; }

        public IList<IMediaTranslation> Translations { get; set; }

        public IList<IMediaCode> Codes { get; set; }

        public SupportedApp SupportedApp { get; set; }

        #endregion
    }
}
