/*
 * Describes a frame layout: type, margins, width, position, alignment, row and column counts with
 * their size lists, and a cut option. Clone builds an empty FrameSettings and copies every field
 * into it. The row and column lists are copied entry by entry, so a clone never shares them with
 * the original. The minimum version is fixed at 1.0, and the view model type is left out of JSON.
 */
using Ralsalor.Core.Helpers;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.ViewModels.MarkerComponents;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace Ralsalor.NavigatorPane.ViewModels.MarkerComponents
{
    public class FrameSettings : IFrameSettings
    {
        private int _locus;
        private FrameType _frameType;
        private MarginMode _marginMode;
        private decimal _width;
        private int _left;
        private Alignment _alignment;
        private int _rowsNumber;
        /// <summary>
        /// Readonly covers only the list reference, not its contents, so copies clear and refill
        /// the list instead of assigning a new one.
        /// </summary>
        private readonly IList<decimal> _rows;
        private int _columnsNumber;
        private readonly IList<decimal> _columns;
        private decimal _marginTopInMm;
        private decimal _marginLeftInMm;
        private CutOption _cutOption;

        public FrameSettings()
        {
            _columns = new List<decimal>();
            _rows = new List<decimal>();
        }

        /// <summary>
        /// The caller's lists are kept by reference, so changes made to them outside also change
        /// this frame.
        /// </summary>
        public FrameSettings(IList<decimal> columns, IList<decimal> rows)
        {
            _columns = columns;
            _rows = rows;
        }

        private readonly Version _minimalValidVersion = new Version(1, 0);

        public Version MinimalValidVersion => _minimalValidVersion;

        /// <summary>
        /// JsonIgnore keeps this computed type out of serialized output.
        /// </summary>
        [JsonIgnore]
        public Type ViewModelType => typeof(IFrameComponentViewModel);

        public int Locus { get => _locus; set => _locus = value; }

        public FrameType FrameType { get => _frameType; set => _frameType = value; }

        public MarginMode MarginMode { get => _marginMode; set => _marginMode = value; }

        public decimal Width { get => _width;  set => _width = value; }

        public int Left { get => _left; set => _left = value; }

        public Alignment Alignment { get => _alignment; set => _alignment = value; }

        /// <summary>
        /// RowsNumber is stored apart from Rows, and nothing here keeps the two in step; for
        /// example, RowsNumber 3 with an empty Rows list is accepted, and the same holds for
        /// ColumnsNumber and Columns.
        /// </summary>
        public int RowsNumber { get => _rowsNumber; set => _rowsNumber = value; }

        public IList<decimal> Rows => _rows;

        public int ColumnsNumber { get => _columnsNumber; set => _columnsNumber = value; }

        public IList<decimal> Columns => _columns;

        public decimal MarginTopInMm { get => _marginTopInMm; set => _marginTopInMm = value; }

        public decimal MarginLeftInMm { get => _marginLeftInMm; set => _marginLeftInMm = value; }

        public CutOption CutOption { get => _cutOption; set => _cutOption = value; }

        public void CopySettingsTo(IFrameSettings target)
        {
            // Lists are cleared before refilling, so copying onto an existing target replaces its
            // entries instead of adding to them; the target's lists must not be null.
            target.Rows.Clear();
            Rows.ForEach(e => target.Rows.Add(e));
            target.Columns.Clear();
            Columns.ForEach(e => target.Columns.Add(e));
            // The remaining fields are numbers and enum values, so plain assignment gives the
            // clone independent values.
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

        /// <summary>
        /// Virtual so the double-sided subclass can override it and return its own type from the
        /// clone.
        /// </summary>
        public virtual object Clone()
        {
            // The parameterless constructor supplies the empty lists that CopySettingsTo fills.
            var clone = new FrameSettings();
            CopySettingsTo(clone);
            return clone;
        }
    }
}
