/*
 * Describes how markers are laid out on a sheet: the row and column counts, the size of each
 * marker cell, the gap between cells, an optional header area, and the padding left around the
 * grid. Instances come from Create, which picks a private constructor by the concrete media
 * dimension interface. Each constructor works out the right and bottom padding as the sheet space
 * left over after the left or top margin and the grid itself. Detailed sizes and spacers are
 * multiplied by 10, while sheet sizes and margins are used as given, so both end up in the same
 * unit.
 */
using System.Windows;

using Ralsalor.Domain.Entities.AppSettings;

namespace Ralsalor.Printing.LaserPrinters.Model
{
    public class GridDescription
    {
        private int _columns;
        private int _rows;
        private Size _markerSize;
        private Size _marginSize;
        private Size _headerSize;
        private Size _headerMarginSize;
        private Thickness _padding;

        public int Columns
        {
            get => _columns;
            set => _columns = value;
        }

        public int Rows
        {
            get => _rows;
            set => _rows = value;
        }

        public Size MarkerSize
        {
            get => _markerSize;
            set => _markerSize = value;
        }

        public Size MarginSize
        {
            get => _marginSize;
            set => _marginSize = value;
        }

        public Size HeaderSize
        {
            get => _headerSize;
            set => _headerSize = value;
        }

        public Size HeaderMarginSize
        {
            get => _headerMarginSize;
            set => _headerMarginSize = value;
        }

        public Thickness Padding
        {
            get => _padding;
            set => _padding = value;
        }

        /// <summary>
        /// Protected and empty, so outside derived types the only way to get an instance is Create.
        /// </summary>
        protected GridDescription()
        {
        }

        /// <summary>
        /// The first matching case wins, so a dimension that implements more than one of these
        /// interfaces is treated as Pll before Acm before Pf. A null dimension or any other kind
        /// falls through to default and throws NotSupportedException.
        /// </summary>
        public static GridDescription Create(IMediaDimension mediaDimension)
        {
            switch (mediaDimension)
            {
                case IPllMediaDimension pllMediaDimension: return new GridDescription(pllMediaDimension);
                case IAcmMediaDimension acmMediaDimension: return new GridDescription(acmMediaDimension);
                case IPfMediaDimension pfMediaDimension: return new GridDescription(pfMediaDimension);
                default: throw new System.NotSupportedException();
            }
        }

        private GridDescription(IPllMediaDimension mediaDimension)
        {
            double width;
            double height;
            // With vertical placement the detailed width and height are swapped, so the cell is
            // turned on its side. Both branches use the height including laminate.
            if (mediaDimension.IsVerticalPlacement)
            {
                var detailsHeightInMilliMeters = mediaDimension.DetailedHeightWithLaminate * 10;
                var detailsWidthInMilliMeters = mediaDimension.DetailedWidth * 10;
                width = detailsHeightInMilliMeters;
                height = detailsWidthInMilliMeters;
            }
            else
            {
                var detailsWidthInMilliMeters = mediaDimension.DetailedWidth * 10;
                var detailsHeightInMilliMeters = mediaDimension.DetailedHeightWithLaminate * 10;
                width = detailsWidthInMilliMeters;
                height = detailsHeightInMilliMeters;
            }

            var verticalSpacerInMilliMeters = mediaDimension.VerticalSpacer * 10;
            var horizontalSpacerInMilliMeters = mediaDimension.HorizontalSpacer * 10;

            // The names cross over here: MarginSize ends up as (HorizontalSpacer × 10,
            // VerticalSpacer × 10), and the padding below subtracts the first of these from the
            // width and the second from the height.
            var horizontalMargin = verticalSpacerInMilliMeters;
            var verticalMargin = horizontalSpacerInMilliMeters;

            Rows = mediaDimension.Rows;
            Columns = mediaDimension.Columns;
            MarkerSize = new Size(width, height);
            MarginSize = new Size(verticalMargin, horizontalMargin);
            // Gaps sit only between cells, so the grid spans Columns cells plus Columns − 1 gaps.
            // For example, SheetWidth 2100, cell width 600, gap 20, 3 columns and left margin 50
            // give Right = 2100 − 620 × 3 + 20 − 50 = 210.
            Padding = new Thickness
            {
                Left = mediaDimension.SheetLeftMargin,
                Top = mediaDimension.SheetTopMargin,
                Right = mediaDimension.SheetWidth - (width + verticalMargin) * mediaDimension.Columns + verticalMargin - mediaDimension.SheetLeftMargin,
                Bottom = mediaDimension.SheetHeight - (height + horizontalMargin) * mediaDimension.Rows + horizontalMargin - mediaDimension.SheetTopMargin
            };
        }

        /// <summary>
        /// ACM cells use the media size unscaled and have no gap. Only this kind sets HeaderSize
        /// and HeaderMarginSize; the other kinds leave them at 0 × 0. The header is not subtracted
        /// from the padding.
        /// </summary>
        private GridDescription(IAcmMediaDimension mediaDimension)
        {
            Rows = mediaDimension.Rows;
            Columns = mediaDimension.Columns;
            MarkerSize = new Size(mediaDimension.MediaWidth, mediaDimension.MediaHeight);
            MarginSize = new Size(0, 0);
            HeaderSize = new Size(mediaDimension.HeaderWidth, mediaDimension.HeaderHeight);
            HeaderMarginSize = new Size(mediaDimension.HeaderLeftMargin, mediaDimension.HeaderTopMargin);
            Padding = new Thickness
            {
                Left = mediaDimension.SheetLeftMargin,
                Top = mediaDimension.SheetTopMargin,
                Right = mediaDimension.SheetWidth - mediaDimension.MediaWidth * mediaDimension.Columns - mediaDimension.SheetLeftMargin,
                Bottom = mediaDimension.SheetHeight - mediaDimension.MediaHeight * mediaDimension.Rows - mediaDimension.SheetTopMargin
            };
        }

        /// <summary>
        /// PF cells use the detailed size × 10 without laminate or rotation, with no gap between
        /// cells.
        /// </summary>
        private GridDescription(IPfMediaDimension mediaDimension)
        {
            Rows = mediaDimension.Rows;
            Columns = mediaDimension.Columns;
            MarkerSize = new Size(mediaDimension.DetailedWidth * 10, mediaDimension.DetailedHeight * 10);
            MarginSize = new Size(0, 0);
            Padding = new Thickness
            {
                Left = mediaDimension.SheetLeftMargin,
                Top = mediaDimension.SheetTopMargin,
                Right = mediaDimension.SheetWidth - mediaDimension.DetailedWidth * 10 * mediaDimension.Columns - mediaDimension.SheetLeftMargin,
                Bottom = mediaDimension.SheetHeight - mediaDimension.DetailedHeight * 10 * mediaDimension.Rows - mediaDimension.SheetTopMargin
            };
        }
    }
}
