/*
 * Abstract base for components placed on a grid. It holds position, spans, alignment, orientation,
 * frame edges, area and locus, and a default minimal version of 1.0. Subclasses supply the view
 * model type and Clone. The barcode, image and disabled settings set Id in Clone and then call a
 * copy chain that ends in this class's CopySettingsTo.
 */
using System;
using Ralsalor.Core.MarkerComponents;

namespace Ralsalor.Markers.Components.Settings
{
    public abstract class GridComponentSettings : IGridComponentSettings
    {
        public abstract Type ViewModelType { get; }
        public abstract object Clone();
        /// <summary>
        /// Per instance and readonly; BarcodeSettings overrides the property with 2.17, and
        /// Barcode1DSettings can raise it further.
        /// </summary>
        private readonly Version _minimalValidVersion = new Version(1,0);
        public virtual Version MinimalValidVersion
        {
            get { return _minimalValidVersion; }
        }

       
        private int _locus;
        public int Locus
        {
            get { return _locus; }
            set { _locus = value; }
        }

        /// <summary>
        /// Id is left out of CopySettingsTo, so copying onto an existing target keeps that target's
        /// Id, while Clone assigns it explicitly.
        /// </summary>
        private Guid _id;
        public Guid Id
        {
            get { return _id; }
            set { _id = value; }
        }

        private Alignment _alignment;
        public Alignment Alignment
        {
            get { return _alignment; }
            set { _alignment = value; }
        }

        private VAlignment _vAlignment;
        public VAlignment VAlignment
        {
            get { return _vAlignment; }
            set { _vAlignment = value; }
        }

        private Orientation _orientation;
        public Orientation Orientation
        {
            get { return _orientation; }
            set {  _orientation = value; }
        }

        private FrameTop _frameTop;
        public FrameTop FrameTop
        {
            get { return _frameTop; }
            set { _frameTop = value; }
        }

        private FrameLeft _frameLeft;
        public FrameLeft FrameLeft
        {
            get { return _frameLeft; }
            set { _frameLeft = value; }
        }

        private FrameRight _frameRight;
        public FrameRight FrameRight
        {
            get { return _frameRight; }
            set { _frameRight = value; }
        }

        private FrameBottom _frameBottom;
        public FrameBottom FrameBottom
        {
            get { return _frameBottom; }
            set { _frameBottom = value; }
        }

        private int _row;
        public int Row
        {
            get { return _row; }
            set { _row = value; }
        }

        private int _col;
        public int Col
        {
            get { return _col; }
            set { _col = value; }
        }

        /// <summary>
        /// RowSpan and ColSpan are stored as given; nothing here checks them against Row, Col or
        /// any grid size.
        /// </summary>
        private int _rowSpan;
        public int RowSpan
        {
            get { return _rowSpan; }
            set { _rowSpan = value; }
        }

        private int _colSpan;
        public int ColSpan
        {
            get { return _colSpan; }
            set { _colSpan = value; }
        }

        private int _area;
        public int Area
        {
            get { return _area; }
            set { _area = value; }
        }

        /// <summary>
        /// Overwrites the target with every field this class holds except Id. Subclasses call it
        /// first and then add their own fields.
        /// </summary>
        public void CopySettingsTo(IGridComponentSettings target)
        {
            target.Alignment = Alignment;
            target.VAlignment = VAlignment;
            target.Orientation = Orientation;
            target.Col = Col;
            target.Row = Row;
            target.ColSpan = ColSpan;
            target.RowSpan = RowSpan;
            target.FrameTop = FrameTop;
            target.FrameBottom = FrameBottom;
            target.FrameLeft = FrameLeft;
            target.FrameRight = FrameRight;
            target.Area = Area;
            target.Locus = Locus;
        }
    }
}
