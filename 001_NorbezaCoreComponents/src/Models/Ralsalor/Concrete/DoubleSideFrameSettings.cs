/*
 * Frame settings for two sides that add back-side row and column lists to the front frame.
 * CopySettingsTo reuses the base frame copy and then refills the target's back lists entry by
 * entry, and Clone builds a new instance through that copy.
 */
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using System.Collections.Generic;

namespace Norbeza.Core.Components.Models.Ralsalor.Concrete
{
    public class DoubleSideFrameSettings : FrameSettings, IDoubleSideFrameSettings
    {
        public DoubleSideFrameSettings()
        {
            BackRows = new List<decimal>();
            BackColumns = new List<decimal>();
        }

        /// <summary>
        /// Stores the given lists themselves rather than copies; the front Rows and Columns still
        /// start empty through the implicit base constructor.
        /// </summary>
        public DoubleSideFrameSettings(IList<decimal> backColumns, IList<decimal> backRows)
        {
            BackColumns = backColumns;
            BackRows = backRows;
        }

        public IList<decimal> BackRows { get; }
        public IList<decimal> BackColumns { get; }

        public void CopySettingsTo(IDoubleSideFrameSettings target)
        {
            base.CopySettingsTo(target);
            target.BackRows.Clear();
            foreach (var backRow in BackRows)
            {
                target.BackRows.Add(backRow);
            }
            target.BackColumns.Clear();
            foreach (var backColumn in BackColumns)
            {
                target.BackColumns.Add(backColumn);
            }
        }

        /// <summary>
        /// There is no Id at this level, so a clone is a plain value copy into a fresh instance
        /// with empty lists.
        /// </summary>
        public override object Clone()
        {
            var res = new DoubleSideFrameSettings();
            CopySettingsTo(res);
            return res;
        }
    }
}
