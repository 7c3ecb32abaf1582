/*
 * Preview counterpart of the marker content image service. It gets its renderers and offset
 * calculator injected directly. Together with the printout service, it splits requests by the
 * isPrintout flag.
 */
namespace Ralsalor.Printing.EpsonDevices.Services
{
    #region using

    using Common.Rendering;
    using PMCommonServices = Ralsalor.Common.Services;

    #endregion

    public class EpsonMarkerContentPreviewImageService : EpsonMarkerContentImageServiceBase,
        IEpsonMarkerContentImageService
    {
        #region constructors

        public EpsonMarkerContentPreviewImageService(IFrameComponentRenderer frameComponentRenderer,
            IGridComponentRenderer[] gridComponentRenderers, PMCommonServices.IOuterFrameOffsetCalculator outerFrameOffsetCalculator
        ) : base(frameComponentRenderer, gridComponentRenderers, outerFrameOffsetCalculator)
        {
        }

        #endregion

        #region public methods

        public bool IsSupported(bool isPrintout)
        {
            // Claims only non-printout requests.
            return !isPrintout;
        }

        #endregion
    }
}
