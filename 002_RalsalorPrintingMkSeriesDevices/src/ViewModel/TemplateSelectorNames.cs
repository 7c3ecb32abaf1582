namespace Ralsalor.Printing.MkSeriesDevices.ViewModel
{
    /// <summary>
    /// Keys of the data templates in Navigator/Views/Skeleton.xaml that view models name through
    /// their DataTemplateName.
    /// </summary>
    public static class TemplateSelectorNames
    {
        public const string MkServicesDocumentTemplate = "MkServicesDocumentTemplate";
    }
}
