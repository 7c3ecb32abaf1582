namespace Ralsalor.Printing.MkSeriesDevices.Model
{
    /// <summary>
    /// Fixed parameter values of the label size command and preview template names (the keys of
    /// the data templates in Navigator/Views/Skeleton.xaml).
    /// </summary>
    public static class DeviceParameterValues
    {
        /// <summary>
        /// Sensor setting for continuous material (no label detection).
        /// </summary>
        public const string XH_SEN_CONTI = "RIBBON_CONTI";

        public const string PreviewTemplateName_Plt_SP_L = "PltSpLPreview";

        public const string PreviewTemplateName_Ppl_Sg_L = "PplSgLPreview";
    }
}
