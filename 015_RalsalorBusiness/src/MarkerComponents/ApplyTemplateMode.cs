namespace Ralsalor.Business.MarkerComponents {
    /// <summary>
    /// Direction in which a template is applied relative to the document template.
    /// </summary>
    public enum ApplyTemplateMode
    {
        AsDocumentTemplate = 0,
        FromDocumentTemplate = 1,
        // Ralsalor.NavigatorPane: the document template applied to every selected marker.
        All = 2
    }
}
