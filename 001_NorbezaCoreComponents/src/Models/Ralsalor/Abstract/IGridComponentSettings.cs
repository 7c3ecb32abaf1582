/*
 * Ralsalor grid placement: id, both alignments, orientation, cell features, Row, Col, RowSpan,
 * ColSpan and Area. It matches the cloud grid interface member for member, except that
 * CellFeatures is ICellFeatures, and it adds CopySettingsTo.
 */
using System;
using Norbeza.Core.Components.Enums;

namespace Norbeza.Core.Components.Models.Ralsalor.Abstract
{
    public interface IGridComponentSettings : IComponentSettings
    {
        Guid Id { get; set; }
        Alignment Alignment { get; set; }
        VAlignment VAlignment { get; set; }
        Orientation Orientation { get; set; }
        ICellFeatures CellFeatures { get; set; }
        int Row { get; set; }
        int Col { get; set; }
        int RowSpan { get; set; }
        int ColSpan { get; set; }
        int Area { get; set; }
        void CopySettingsTo(IGridComponentSettings target);
    }
}
