/*
 * Describes a frame layout: locus, type, margin mode and margins in millimetres, width, left
 * position, alignment, cut option, and row and column counts with their value lists. It stands
 * apart from GridComponentSettings, implementing IFrameSettings directly, and its version
 * requirement is a shared static 1.0. Clone and CopySettingsTo move every field to another
 * instance, with list contents copied value by value into the target's own lists.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Ralsalor.Core.Helpers;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.ViewModels.MarkerComponents;

namespace Ralsalor.Markers.Components.Settings
{
    public class FrameSettings : IFrameSettings
    {
        /// <summary>
        /// Static, so all frame settings share one Version instance, which is never reassigned
        /// after creation.
        /// </summary>
        private static readonly Version _minimalValidVersion = new Version(1, 0);

        public FrameSettings()
        {
            _columns = new List<decimal>();
            _rows = new List<decimal>();
        }

        /// <summary>
        /// The passed lists become this object's lists by reference, so later changes made by the
        /// caller show through Rows and Columns.
        /// </summary>
        public FrameSettings(IList<decimal> columns, IList<decimal> rows)
        {
            _columns = columns;
            _rows = rows;
        }

        public Version MinimalValidVersion { get { return _minimalValidVersion; } }

        [JsonIgnore]
        public Type ViewModelType {get { return typeof (IFrameComponentViewModel);}}

        private int _locus;
        public int Locus
        {
            get { return _locus; }
            set { _locus = value; }
        }
        private FrameType _frameType;
        public FrameType FrameType
        {
            get { return _frameType; }
            set { _frameType = value; }
        }
        private MarginMode _marginMode;
        public MarginMode MarginMode
        {
            get { return _marginMode; }
            set { _marginMode = value; }
        }
        private decimal _width;
        public decimal Width
        {
            get { return _width; }
            set { _width = value; }
        }
        private int _left;
        public int Left
        {
            get { return _left; }
            set { _left = value; }
        }
        private Alignment _alignment;
        public Alignment Alignment
        {
            get { return _alignment; }
            set { _alignment = value; }
        }
        private int _rowsNumber;
        public int RowsNumber
        {
            get { return _rowsNumber; }
            set { _rowsNumber = value; }
        }
        /// <summary>
        /// Readonly: the list can be edited but never swapped, which is why copying clears and
        /// refills it.
        /// </summary>
        private readonly IList<decimal> _rows;
        public IList<decimal> Rows { get { return _rows; } }
        private int _columnsNumber;
        public int ColumnsNumber
        {
            get { return _columnsNumber; }
            set { _columnsNumber = value; }
        }
        private readonly IList<decimal> _columns;
        public IList<decimal> Columns { get { return _columns; } }
        private decimal _marginTopInMm;
        public decimal MarginTopInMm
        {
            get { return _marginTopInMm; }
            set { _marginTopInMm = value; }
        }
        private decimal _marginLeftInMm;
        public decimal MarginLeftInMm
        {
            get { return _marginLeftInMm; }
            set { _marginLeftInMm = value; }
        }
        private CutOption _cutOption;
        public CutOption CutOption
        {
            get { return _cutOption; }
            set { _cutOption = value; }
        }

        /// <summary>
        /// Rows and Columns are emptied and refilled in the target because their list references
        /// cannot be replaced. Locus and CutOption are copied along with the other fields.
        /// </summary>
        public void CopySettingsTo(IFrameSettings target)
        {
            // Target lists must be distinct instances from this object's. They are cleared before
            // the source is read, so a shared list would end up empty.
            target.Rows.Clear();
            // Values are appended in source order, so a source of [10.5, 20] leaves the target
            // holding exactly [10.5, 20], whatever it held before.
            Rows.ForEach(row => target.Rows.Add(row));

            target.Columns.Clear();
            Columns.ForEach(column => target.Columns.Add(column));

            target.Locus = Locus;
            target.CutOption = CutOption;
            target.FrameType = FrameType;
            target.MarginMode = MarginMode;
            target.Width = Width;
            target.Left = Left;
            target.Alignment = Alignment;
            target.RowsNumber = RowsNumber;
            target.ColumnsNumber = ColumnsNumber;
            target.MarginLeftInMm = MarginLeftInMm;
            target.MarginTopInMm = MarginTopInMm;
        }

        public virtual object Clone()
        {
            // The new instance gets empty lists from the parameterless constructor, which
            // CopySettingsTo then fills. Derived classes override this method to return their own
            // type.
            FrameSettings settings = new FrameSettings();
            CopySettingsTo(settings);
            return settings;
        }
    }
}
