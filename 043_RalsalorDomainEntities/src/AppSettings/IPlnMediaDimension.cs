/*
 * Adds a column count and a decimal column spacer to the base dimension.
 */
namespace Ralsalor.Domain.Entities.AppSettings
{
    public interface IPlnMediaDimension : IMediaDimension
    {
        int Columns { get; set; }
        decimal ColumnSpacer { get; set; }
    }
}
