namespace Ralsalor.Business.Extensions
{
    /// <summary>
    /// Media dimension codes (IMediaDimension.Code) that some descriptions treat apart.
    /// </summary>
    public static class MediaSizeCodes
    {
        public const string BL_POLE_S = "BL_POLE_S";
    }
}
