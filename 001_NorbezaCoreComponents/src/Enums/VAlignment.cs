namespace Norbeza.Core.Components.Enums
{
    /// <summary>
    /// Vertical alignment, where zero means Center and not Top.
    /// </summary>
    public enum VAlignment
    {
        Center = 0,
        Top = 1,
        Bottom = 2,
        // The name Ralsalor.Business (MarkingDocumentTransformer) reads for the centre.
        Middle = Center
    }
}
