/*
 * Settings of the frame component: type, margin mode, cut option, size, left position, alignment,
 * row and column counts with their value lists, and top and left margins in millimetres. The class
 * is concrete and can be subclassed.
 */
using System;
using System.Collections.Generic;
using Norbeza.Core.Components.Enums;

namespace Norbeza.Core.Components.Models.Cloud.Concrete
{
    public class CloudFrameSettings : CloudComponentSettings, Abstract.ICloudFrameSettings
    {
        public FrameType FrameType { get; set; }
        public MarginMode MarginMode { get; set; }
        public CutOption CutOption { get; set; }
        public decimal Width { get; set; }
        public decimal Height { get; set; }
        public int Left { get; set; }
        public Alignment Alignment { get; set; }        
        public int RowsNumber { get; set; }
        public int ColumnsNumber { get; set; }
        /// <summary>
        /// Rows and Columns start as empty lists, and nothing here keeps their lengths in step with
        /// RowsNumber or ColumnsNumber.
        /// </summary>
        public IList<decimal> Rows { get; set; } = new List<decimal>();
        public IList<decimal> Columns { get; set; } = new List<decimal>();
        public decimal MarginTopInMm { get; set; }
        public decimal MarginLeftInMm { get; set; }
        public override SettingsType Type => SettingsType.Frame;
    }
}
