namespace Ralsalor.Business.Resources
{
    /// <summary>
    /// Ids of the marking modes a document can be made for (MarkingDocument.MarkingModeId).
    /// </summary>
    public enum MarkingModes
    {
        Autonomous = 1
    }
}
