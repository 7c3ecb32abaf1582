/*
 * Marker preview view model with a settable grid column and row, also implementing
 * IDataTemplateNameProvider.
 */
namespace Ralsalor.Printing.Spooling.ViewModels
{
    using Core.Printing;
    using Core.TemplateSelectors;

    public interface IMarkerInGridPreviewViewModel : IMarkerPreviewViewModel, IDataTemplateNameProvider
    {
        int Column { get; set; }

        int Row { get; set; }
    }
}
