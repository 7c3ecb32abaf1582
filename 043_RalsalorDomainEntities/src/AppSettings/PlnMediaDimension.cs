/*
 * Adds a column count and a decimal column spacer to the base dimension.
 */
namespace Ralsalor.Domain.Entities.AppSettings
{
    public class PlnMediaDimension : MediaDimension, IPlnMediaDimension
    {
        public int Columns { get; set; }

        public decimal ColumnSpacer { get; set; }
    }
}
