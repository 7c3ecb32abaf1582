/*
 * Plate material and its thickness, the plate, hole and mounting types, hole size, corner radius,
 * bevel margin, vertical margins and the list of holes placed on it.
 */
using System.Collections.Generic;
using MarkOnline.Core.Enums;

namespace Ralsalor.Domain.Entities.AppSettings
{
    public interface IPlateMediaDimension : IMediaDimension
    {
        MaterialType MaterialType { get; set; }
        decimal MaterialThickness { get; set; }
        PlateType PlateType { get; set; }
        HoleType HoleType { get; set; }
        decimal HoleSize { get; set; }
        MountingType MountingType { get; set; }
        decimal RoundedCornersRadius { get; set; }
        decimal BevelledEdgesMargin { get; set; }
        /// <summary>
        /// These are separate from the base MinimalVerticalMargin and DefaultVerticalMargin, which
        /// this interface also inherits.
        /// </summary>
        decimal MinimalMarginVertical { get; set; }
        decimal DefaultMarginVertical { get; set; }
        IList<IHoleDefinition> HoleDefinitions { get; set; }
    }
}
