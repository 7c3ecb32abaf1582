/*
 * Abstract base for the serializable settings of a component placed in a marker grid. It holds
 * position and span, alignment, orientation, frame edges, area, locus and an Id. CopySettingsTo
 * copies every layout value except Id onto any IGridComponentSettings. Subclasses implement Clone
 * by creating a new instance with the same Id and then calling their own copy, and they name the
 * view model type through ViewModelType.
 */
using System;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.ViewModels.MarkerComponents;

namespace Ralsalor.NavigatorPane.ViewModels.MarkerComponents
{
    public abstract class GridComponentSettings : IGridComponentSettings
    {
        /// <summary>
        /// Version 1.0 is the default; subclasses can override MinimalValidVersion to require a
        /// later one.
        /// </summary>
        private readonly Version _minimalValidVersion = new Version(1, 0);
        private int _locus;
        private Guid _id;
        private Alignment _alignment;
        private VAlignment _vAlignment;
        private Orientation _orientation;
        private FrameTop _frameTop;
        private FrameLeft _frameLeft;
        private FrameRight _frameRight;
        private FrameBottom _frameBottom;
        private int _row;
        private int _col;
        private int _rowSpan;
        private int _colSpan;
        private int _area;

        /// <summary>
        /// Each subclass names the view model interface used for its component.
        /// </summary>
        public abstract Type ViewModelType { get; }

        /// <summary>
        /// Subclasses return a new instance with the same Id and copied values.
        /// </summary>
        public abstract object Clone();

        public virtual Version MinimalValidVersion
        {
            get { return _minimalValidVersion; }
        }

        public int Locus
        {
            get => _locus;
            set => _locus = value;
        }

        /// <summary>
        /// Id is not copied by CopySettingsTo, so Clone must set it separately.
        /// </summary>
        public Guid Id
        {
            get => _id;
            set => _id = value;
        }

        public Alignment Alignment
        {
            get => _alignment;
            set => _alignment = value;
        }
        public VAlignment VAlignment
        {
            get => _vAlignment;
            set => _vAlignment = value;
        }
        public Orientation Orientation
        {
            get => _orientation;
            set => _orientation = value;
        }
        public FrameTop FrameTop
        {
            get => _frameTop;
            set => _frameTop = value;
        }
        public FrameLeft FrameLeft
        {
            get => _frameLeft;
            set => _frameLeft = value;
        }
        public FrameRight FrameRight
        {
            get => _frameRight;
            set => _frameRight = value;
        }
        public FrameBottom FrameBottom
        {
            get => _frameBottom;
            set => _frameBottom = value;
        }
        public int Row
        {
            get => _row;
            set => _row = value;
        }
        public int Col
        {
            get => _col;
            set => _col = value;
        }
        public int RowSpan
        {
            get => _rowSpan;
            set => _rowSpan = value;
        }
        public int ColSpan
        {
            get => _colSpan;
            set => _colSpan = value;
        }
        public int Area
        {
            get => _area;
            set => _area = value;
        }

        /// <summary>
        /// Copies Alignment, VAlignment, Orientation, the four spans and positions, the four frame
        /// edges, Area and Locus. Id, ViewModelType and MinimalValidVersion are not copied, so a
        /// target keeps its own identity.
        /// </summary>
        public void CopySettingsTo(IGridComponentSettings target)
        {
            target.Alignment = this.Alignment;
            target.VAlignment = this.VAlignment;
            target.Orientation = this.Orientation;
            target.Col = this.Col;
            target.Row = this.Row;
            target.ColSpan = this.ColSpan;
            target.RowSpan = this.RowSpan;
            target.FrameTop = this.FrameTop;
            target.FrameBottom = this.FrameBottom;
            target.FrameLeft = this.FrameLeft;
            target.FrameRight = this.FrameRight;
            target.Area = this.Area;
            target.Locus = this.Locus;
        }
    }
}
