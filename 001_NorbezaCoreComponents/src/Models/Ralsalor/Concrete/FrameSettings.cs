/*
 * Settings for a whole frame: grid size, row and column lists, margins, alignment and cut option.
 * CopySettingsTo writes every settable value and refills the target's own row and column lists,
 * because those lists are get-only and cannot be replaced. Clone builds a new instance through
 * that copy, and it is virtual so subclasses can return their own type.
 */
using Norbeza.Core.Components.Enums;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace Norbeza.Core.Components.Models.Ralsalor.Concrete
{
    public class FrameSettings : IFrameSettings
    {
        public int Locus { get; set; }
        public FrameType FrameType { get; set; }
        public MarginMode MarginMode { get; set; }
        /// <summary>
        /// Fixed at 1.0 and not serialized.
        /// </summary>
        [JsonIgnore] 
        public Version MinimalValidVersion { get; } = new Version(1, 0);
        public decimal Width { get; set; }
        public int Left { get; set; }
        public Alignment Alignment { get; set; }
        /// <summary>
        /// Stored apart from Rows.Count, and nothing in this class keeps the two in step.
        /// </summary>
        public int RowsNumber { get; set; }
        public IList<decimal> Rows { get; }
        public int ColumnsNumber { get; set; }
        public IList<decimal> Columns { get; }
        public decimal MarginTopInMm { get; set; }
        public decimal MarginLeftInMm { get; set; }
        public CutOption CutOption { get; set; }

        public FrameSettings()
        {
            Columns = new List<decimal>();
            Rows = new List<decimal>();    
        }

        /// <summary>
        /// Uses the given lists as they are, so later changes to those lists show in this object.
        /// </summary>
        public FrameSettings(IList<decimal> columns, IList<decimal> rows)
        {
            Columns = columns;
            Rows = rows;
        }

        /// <summary>
        /// The target's lists must already exist. Each list is cleared before the refill, so source
        /// Rows [5, 10] copied over target Rows [1, 2, 3] leaves [5, 10].
        /// </summary>
        public void CopySettingsTo(IFrameSettings target)
        {
            target.Rows.Clear();
            foreach (var row in Rows)
            {
                target.Rows.Add(row);
            }
            target.Columns.Clear();
            foreach (var column in Columns)
            {
                target.Columns.Add(column);
            }
            target.FrameType = FrameType;
            target.MarginMode = MarginMode;
            target.Width = Width;
            target.Left = Left;
            target.Alignment = Alignment;
            target.RowsNumber = RowsNumber;
            target.ColumnsNumber = ColumnsNumber;
            target.MarginLeftInMm = MarginLeftInMm;
            target.MarginTopInMm = MarginTopInMm;
            target.CutOption = CutOption;
            target.Locus = Locus;
        }
        
        public virtual object Clone()
        {
            var res = new FrameSettings();
            CopySettingsTo(res);
            return res;
        }

    }
}
