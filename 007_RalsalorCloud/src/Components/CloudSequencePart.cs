/*
 * Concrete sequence part; the sequence-part converter always builds this class when reading JSON.
 */
using System;

namespace Ralsalor.Cloud.Components
{
  public class CloudSequencePart : ICloudSequencePart
  {
    public int Type { get; set; }

    public string Text { get; set; }

    public Guid ReferenceId { get; set; }

    public string SelectedFormat { get; set; }
  }
}
