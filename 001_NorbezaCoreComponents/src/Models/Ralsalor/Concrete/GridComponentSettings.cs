/*
 * Abstract base for content placed in a grid cell, holding position, spans, area, alignment,
 * orientation and cell frame features. Concrete settings run its CopySettingsTo first from their
 * own copy routine. Their Clone sets Id separately, because this copy never touches Id.
 */
using Newtonsoft.Json;
using Norbeza.Core.Components.Enums;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using System;

namespace Norbeza.Core.Components.Models.Ralsalor.Concrete
{
    public abstract class GridComponentSettings : IGridComponentSettings
    {
        public abstract object Clone();

        public int Locus { get; set; }

        public Guid Id { get; set; }

        public Alignment Alignment { get; set; }

        public VAlignment VAlignment { get; set; }

        public Orientation Orientation { get; set; }

        public int Row { get; set; }

        public int Col { get; set; }

        public int RowSpan { get; set; }

        public int ColSpan { get; set; }

        public int Area { get; set; }

        /// <summary>
        /// Not serialized; the value is 4.3 unless a subclass overrides it.
        /// </summary>
        [JsonIgnore]
        public virtual Version MinimalValidVersion { get; } = new Version(4,3);

        public ICellFeatures CellFeatures { get; set; } = new CellFeatures();

        public void CopySettingsTo(IGridComponentSettings target)
        {
            target.Alignment = Alignment;
            target.VAlignment = VAlignment;
            target.Orientation = Orientation;
            target.Col = Col;
            target.Row = Row;
            target.ColSpan = ColSpan;
            target.RowSpan = RowSpan;
            target.Area = Area;
            target.Locus = Locus;
            // Cloned rather than shared, so CellFeatures must not be null when this runs.
            target.CellFeatures = (ICellFeatures)CellFeatures.Clone();
        }
    }
}
