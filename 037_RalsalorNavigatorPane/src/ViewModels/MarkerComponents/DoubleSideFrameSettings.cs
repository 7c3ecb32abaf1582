/*
 * Extends frame settings with row and column lists for the back side. CopySettingsTo copies the
 * front frame fields through the base class, then refills the target's back lists entry by entry,
 * so the clone gets its own lists. Unlike the barcode settings, no Id is copied.
 */
using Ralsalor.Core.Helpers;
using Ralsalor.Core.MarkerComponents;
using System.Collections.Generic;

namespace Ralsalor.NavigatorPane.ViewModels.MarkerComponents
{
    public class DoubleSideFrameSettings : FrameSettings, IDoubleSideFrameSettings
    {
        public DoubleSideFrameSettings()
        {
            _backRows = new List<decimal>();
            _backColumns = new List<decimal>();
        }

        /// <summary>
        /// The given lists are kept by reference, not copied, so later changes to them show through
        /// this object.
        /// </summary>
        public DoubleSideFrameSettings(IList<decimal> backColumns, IList<decimal> backRows)
        {
            _backColumns = backColumns;
            _backRows = backRows;
        }

        private readonly IList<decimal> _backRows;
        private readonly IList<decimal> _backColumns;

        public IList<decimal> BackRows => _backRows;
        public IList<decimal> BackColumns => _backColumns;

        public void CopySettingsTo(IDoubleSideFrameSettings target)
        {
            base.CopySettingsTo(target);
            // Clearing first makes the copy an overwrite rather than an append; the target's back
            // lists must be non-null and writable.
            target.BackRows.Clear();
            BackRows.ForEach(e => target.BackRows.Add(e));
            target.BackColumns.Clear();
            BackColumns.ForEach(e => target.BackColumns.Add(e));
        }

        public override object Clone()
        {
            var clone = new DoubleSideFrameSettings();
            CopySettingsTo(clone);
            return clone;
        }
    }
}
