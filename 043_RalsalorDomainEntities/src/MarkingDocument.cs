/*
 * Marking document in a project, holding device, marking mode and media ids, settings, a marker
 * template, markers, logs and a version string.
 */
namespace Ralsalor.Domain.Entities
{
    using System.Collections.Generic;

    public class MarkingDocument : IMarkingDocument
    {
        #region Constructors

        /// <summary>
        /// Creates the marker and log lists empty, since they have no setters, and starts
        /// IsLoadable as true.
        /// </summary>
        public MarkingDocument()
        {
            Logs = new List<IMarkingDocumentLog>();
            Markers = new List<IMarker>();
            IsLoadable = true;
        }

        #endregion Constructors

        #region Properties

        public int Id { get; set; }

        public IProject Project { get; set; }

        public string Name { get; set; }

        public int DeviceId { get; set; }

        public int MarkingModeId { get; set; }

        public int MediaId { get; set; }

        public IDocumentSettings DocumentSettings { get; set; }

        public IMarkerTemplate MarkerTemplate { get; set; }

        public IList<IMarker> Markers { get; }

        public IList<IMarkingDocumentLog> Logs { get; }

        public string Version { get; set; }

        public bool IsLoadable { get; set; }

        public bool TextBoundingBoxRendering { get; set; }

        #endregion
    }
}
