/*
 * Maps the MatrixStripMediaDimension subclass behind the IMatrixStripMediaDimension proxy as
 * required columns: rows, columns and sectors per row, cell sizes and spacers, and the overall
 * matrix size with its left and top margins.
 */
using FluentNHibernate.Mapping;
using Ralsalor.Domain.Entities.AppSettings;

namespace Ralsalor.Database.Mappings.AppSettings
{
	public class MatrixStripMediaDimensionMap : SubclassMap<MatrixStripMediaDimension>
	{
        public MatrixStripMediaDimensionMap()
        {
            Proxy<IMatrixStripMediaDimension>();
            Map(x => x.Columns).Not.Nullable();
            Map(x => x.Rows).Not.Nullable();
            Map(x => x.RowSectorsCount).Not.Nullable();
            Map(x => x.ColumnWidth).Not.Nullable();
            Map(x => x.RowHeight).Not.Nullable();
            Map(x => x.ColumnsSpacer).Not.Nullable();
            Map(x => x.RowsSpacer).Not.Nullable();
            Map(x => x.MatrixHeight).Not.Nullable();
            Map(x => x.MatrixWidth).Not.Nullable();
            Map(x => x.MatrixLeftMargin).Not.Nullable();
            Map(x => x.MatrixTopMargin).Not.Nullable();
        }
	}
}
