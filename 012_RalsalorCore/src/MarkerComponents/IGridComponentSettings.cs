/*
 * Settings contract for a component placed in a grid: a Guid identity, horizontal and vertical
 * alignment, orientation, a border choice for each side, a Row and Col with RowSpan and ColSpan,
 * and an Area number. CopySettingsTo passes these values to another grid settings object.
 */
using System;
using Ralsalor.Core.Models;

namespace Ralsalor.Core.MarkerComponents
{
    public interface IGridComponentSettings : IComponentSettings
    {
        Guid Id { get; set; }

        Alignment Alignment { get; set; }

        VAlignment VAlignment { get; set; }

        Orientation Orientation { get; set; }

        FrameTop FrameTop { get; set; }

        FrameLeft FrameLeft { get; set; }

        FrameRight FrameRight { get; set; }

        FrameBottom FrameBottom { get; set; }

        int Row { get; set; }

        int Col { get; set; }

        int RowSpan { get; set; }

        int ColSpan { get; set; }

        int Area { get; set; }

        /// <summary>
        /// Kopiuje ustawienia do innego obiektu
        /// </summary>
        /// <param name="target">Obiekt docelowy</param>
        void CopySettingsTo(IGridComponentSettings target);
    }
}
