namespace Ralsalor.Business.MarkerComponents {
    /// <summary>
    /// Direction in which a template is applied relative to the document template.
    /// </summary>
    public enum ApplyTemplateMode
    {
        AsDocumentTemplate = 0,
        FromDocumentTemplate = 1
    }
}
