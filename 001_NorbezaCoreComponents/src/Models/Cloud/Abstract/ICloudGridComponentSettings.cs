/*
 * Placement of a cloud component in a frame grid: id, horizontal and vertical alignment,
 * orientation, cell borders, Row and Col, ColSpan and RowSpan, and an Area number.
 */
using System;
using Norbeza.Core.Components.Enums;

namespace Norbeza.Core.Components.Models.Cloud.Abstract
{
    public interface ICloudGridComponentSettings : ICloudComponentSettings
    {
        Guid Id { get; set; }
        Alignment Alignment { get; set; }
        VAlignment VAlignment { get; set; }
        Orientation Orientation { get; set; }
        ICloudCellFeatures CellFeatures { get; set; }
        int Row { get; set; }
        int Col { get; set; }
        int ColSpan { get; set; }
        int RowSpan { get; set; }
        int Area { get; set; }
    }
}
