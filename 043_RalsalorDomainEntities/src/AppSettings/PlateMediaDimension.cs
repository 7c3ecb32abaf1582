/*
 * Plate media dimension giving the material type and thickness, the plate, hole and mounting
 * types, the hole size, corner radius and bevelled-edge margin, vertical margins, and a list of
 * hole definitions.
 */
using MarkOnline.Core.Enums;
using System.Collections.Generic;

namespace Ralsalor.Domain.Entities.AppSettings
{
    public class PlateMediaDimension : MediaDimension, IPlateMediaDimension
    {
        #region Properties

        public MaterialType MaterialType { get; set; }

        public decimal MaterialThickness { get; set; }

        public PlateType PlateType { get; set; }

        public HoleType HoleType { get; set; }

        public decimal HoleSize { get; set; }

        public MountingType MountingType { get; set; }

        public decimal RoundedCornersRadius { get; set; }

        public decimal BevelledEdgesMargin { get; set; }

        /// <summary>
        /// These sit beside the base class's MinimalVerticalMargin and DefaultVerticalMargin and
        /// hold separate values.
        /// </summary>
        public decimal MinimalMarginVertical { get; set; }

        public decimal DefaultMarginVertical { get; set; }

        public IList<IHoleDefinition> HoleDefinitions { get; set; }

        #endregion
    }
}
