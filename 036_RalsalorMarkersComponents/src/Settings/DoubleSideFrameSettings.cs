/*
 * Frame settings for two sides: the back side gets its own row and column lists beside the front
 * ones inherited from FrameSettings. Copying runs the front-side copy first and then refills the
 * back lists.
 */
using System.Collections.Generic;
using Ralsalor.Core.Helpers;
using Ralsalor.Core.MarkerComponents;

namespace Ralsalor.Markers.Components.Settings
{
    public class DoubleSideFrameSettings : FrameSettings, IDoubleSideFrameSettings
    {
        private readonly IList<decimal> _backRows;
        private readonly IList<decimal> _backColumns;

        public DoubleSideFrameSettings()
        {
            _backRows = new List<decimal>();
            _backColumns = new List<decimal>();
        }

        /// <summary>
        /// The given lists are kept as they are, not copied, and the front lists start empty
        /// through the base parameterless constructor.
        /// </summary>
        public DoubleSideFrameSettings(IList<decimal> backColumns, IList<decimal> backRows)
        {
            _backColumns = backColumns;
            _backRows = backRows;
        }
       
        public IList<decimal> BackRows { get { return _backRows; } }
        public IList<decimal> BackColumns { get { return _backColumns; } }

        public void CopySettingsTo(IDoubleSideFrameSettings target)
        {
            base.CopySettingsTo(target);

            target.BackRows.Clear();
            _backRows.ForEach(row => target.BackRows.Add(row));

            target.BackColumns.Clear();
            _backColumns.ForEach(column => target.BackColumns.Add(column));
        }

        public override object Clone()
        {
            // Clone uses the parameterless constructor so the copy owns fresh lists.
            DoubleSideFrameSettings settings = new DoubleSideFrameSettings();
            CopySettingsTo(settings);
            return settings;
        }
    }
}
