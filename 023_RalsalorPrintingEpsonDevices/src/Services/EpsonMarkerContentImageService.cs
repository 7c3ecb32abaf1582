/*
 * Printout variant of the marker content image service. It takes its frame renderer, grid
 * renderers and offset calculator from the Epson rendering context.
 */
namespace Ralsalor.Printing.EpsonDevices.Services
{
    #region using

    using Common.Rendering;
    using PMCommonServices = Ralsalor.Common.Services;

    #endregion

    public class EpsonMarkerContentImageService : EpsonMarkerContentImageServiceBase, IEpsonMarkerContentImageService
    {
        #region constructors

        public EpsonMarkerContentImageService(IEpsonRenderingContext epsonRenderingContext
        ) : base(
            epsonRenderingContext.Resolve<IFrameComponentRenderer>(),
            epsonRenderingContext.Resolve<IGridComponentRenderer[]>(),
            epsonRenderingContext.Resolve<PMCommonServices.IOuterFrameOffsetCalculator>())
        {
        }

        #endregion

        #region public methods

        public bool IsSupported(bool isPrintout)
        {
            // Claims only printout requests; the preview service takes the rest.
            return isPrintout;
        }

        #endregion
    }
}
