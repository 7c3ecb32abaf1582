/*
 * Contract for a project's marking document that refers to its device, marking mode and media by
 * integer ids and holds settings, template, markers and logs as objects.
 */
using System;
using System.Collections.Generic;

using System.Xml.Serialization;

namespace Ralsalor.Domain.Entities
{
    public interface IMarkingDocument
    {
        int Id { get; set; }
        IProject Project { get; set; }
        string Name { get; set; }
        int DeviceId { get; set; }
        int MarkingModeId { get; set; }
        int MediaId { get; set; }
        IDocumentSettings DocumentSettings { get; set; }
        IMarkerTemplate MarkerTemplate { get; set; }
        /// <summary>
        /// These lists have getters only, so code using this interface edits them in place rather
        /// than replacing them.
        /// </summary>
        IList<IMarker> Markers { get; }
        IList<IMarkingDocumentLog> Logs { get; }
        string Version { get; set; }

        bool IsLoadable { get; set; }
        bool TextBoundingBoxRendering { get; set; }
    }
}
