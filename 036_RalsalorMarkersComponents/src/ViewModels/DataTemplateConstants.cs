namespace Ralsalor.Markers.Components.ViewModels
{
    /// <summary>
    /// Names of the data templates that component view models report through DataTemplateName.
    /// </summary>
    public static class DataTemplateConstants
    {
        public const string Image = "ImageTemplate";
    }
}
