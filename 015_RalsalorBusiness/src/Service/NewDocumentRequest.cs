namespace Ralsalor.Business.Service
{
    /// <summary>
    /// The options chosen in the new-document screen: name, printer, media, the serialized document
    /// template, and whether the document starts a new project.
    /// </summary>
    public class NewDocumentRequest
    {
        public string DocumentName { get; set; }

        public int? PrinterId { get; set; }

        public int? MediaId { get; set; }

        public bool CreateNewProject { get; set; }

        public string DocumentTemplate { get; set; }
    }
}
