/*
 * Immutable holder for a marker template string and two flags, IsDocumentTemplate and
 * IsSingleStep, all set once by the constructor.
 */
namespace Ralsalor.Core.DataImport
{
    public class TemplateInfo
    {
        public TemplateInfo(string markerTemplate, bool isDocumentTemplate, bool isSingleStep)
        {
            IsDocumentTemplate = isDocumentTemplate;
            MarkerTemplate = markerTemplate;
            IsSingleStep = isSingleStep;
        }

        public string MarkerTemplate { get; }
        public bool IsDocumentTemplate { get; }
        public bool IsSingleStep { get; }
    }
}
