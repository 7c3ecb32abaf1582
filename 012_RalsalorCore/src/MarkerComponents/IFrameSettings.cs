/*
 * Settings contract for a frame component: its shape, cut option, margin mode, width, left offset,
 * alignment, margins in millimetres, and row and column layouts. Rows and Columns have no setter,
 * so callers change the contents of these lists and cannot replace them. RowsNumber and
 * ColumnsNumber are separate settable counts. CopySettingsTo writes these values onto another
 * frame settings object.
 */
using System.Collections.Generic;
using Ralsalor.Core.Models;

namespace Ralsalor.Core.MarkerComponents
{
    public interface IFrameSettings : IComponentSettings
    {
        /// <summary>
        /// Type of marker
        /// </summary>
        FrameType FrameType { get; set; }

        MarginMode MarginMode { get; set; }

        CutOption CutOption { get; set; }

        decimal Width { get; set; }

        int Left { get; set; }

        Alignment Alignment { get; set; }

        int RowsNumber { get; set; }

        IList<decimal> Rows { get; }

        int ColumnsNumber { get; set; }

        IList<decimal> Columns { get; }
        #region Margins

        decimal MarginTopInMm { get; set; }
        decimal MarginLeftInMm { get; set; }
        #endregion
        /// <summary>
        /// Kopiuje ustawienia do innego obiektu
        /// </summary>
        /// <param name="target">Obiekt docelowy</param>
        void CopySettingsTo(IFrameSettings target);
    }
}
