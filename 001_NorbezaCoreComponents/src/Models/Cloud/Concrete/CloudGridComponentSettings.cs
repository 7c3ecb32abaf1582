/*
 * Base for components placed in a grid: an id, horizontal and vertical alignment, orientation,
 * per-side cell features, and a cell position given by Row, Col, RowSpan, ColSpan and Area.
 */
using System;
using Norbeza.Core.Components.Enums;

namespace Norbeza.Core.Components.Models.Cloud.Concrete
{
    public abstract class CloudGridComponentSettings : CloudComponentSettings, Abstract.ICloudGridComponentSettings
    {
        public Guid Id { get; set; }
        public Alignment Alignment { get; set; }
        public VAlignment VAlignment { get; set; }
        public Orientation Orientation { get; set; }
        public Abstract.ICloudCellFeatures CellFeatures { get; set; }
        public int Row { get; set; }
        public int Col { get; set; }
        public int RowSpan { get; set; }
        public int ColSpan { get; set; }
        public int Area { get; set; }
    }
}
