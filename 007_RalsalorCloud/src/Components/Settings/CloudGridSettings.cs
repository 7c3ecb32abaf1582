/*
 * Placement of a cell in the frame grid: Id, area, row and column with spans, alignment,
 * orientation and frame edges. Text box, image, disabled and barcode cells derive from it, while
 * frames derive from CloudSettings directly.
 */
using System;

namespace Ralsalor.Cloud.Components.Settings
{
  public abstract class CloudGridSettings : CloudSettings
  {
    public Guid Id { get; set; }

    public int Area { get; set; }

    public int Row { get; set; }

    public int Col { get; set; }

    public int RowSpan { get; set; }

    public int ColSpan { get; set; }

    public int Alignment { get; set; }

    public int VAlignment { get; set; }

    public int Orientation { get; set; }

    public int FrameTop { get; set; }

    public int FrameLeft { get; set; }

    public int FrameRight { get; set; }

    public int FrameBottom { get; set; }
  }
}
