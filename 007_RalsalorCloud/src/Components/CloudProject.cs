/*
 * A named project that collects markers, templates, images and document records.
 */
using System.Collections.Generic;

namespace Ralsalor.Cloud.Components
{
  public class CloudProject
  {
    /// <summary>
    /// All four lists start empty, so a new project can be filled without null checks.
    /// </summary>
    public CloudProject()
    {
      Markers = new List<CloudMarker>();
      Templates = new List<CloudTemplate>();
      Images = new List<CloudImage>();
      Documents = new List<CloudDocumentInfo>();
    }

    public string Name { get; set; }

    public List<CloudMarker> Markers { get; set; }

    public List<CloudTemplate> Templates { get; set; }

    public List<CloudImage> Images { get; set; }

    public List<CloudDocumentInfo> Documents { get; set; }
  }
}
