namespace Ralsalor.Printing.TSeriesDevices
{
    /// <summary>
    /// Names the application uses for this module and what it registers.
    /// </summary>
    public static class RalsalorDevicesConstants
    {
        public const string ModuleName = nameof(RalsalorDevicesModule);

        /// <summary>
        /// The navigator's text box and frame templates (TextBoxTemplate, FrameBoxTemplate).
        /// </summary>
        public const string TemplateUri = "pack://application:,,,/Ralsalor.Printing.TSeriesDevices;component/View/TSeriesTemplates.xaml";

        public static class AvailableMarkerActions
        {
            public const string RalsalorTextBoxRefresh = nameof(RalsalorTextBoxRefresh);
        }
    }
}
