/*
 * Holds the drawing data for one face of a frame: four StreamGeometry values (frame, side, layout
 * and cut) and a cut dash pattern. Each setter raises change notification only when the value
 * actually differs. FrameComponentViewModel creates two instances and assigns their marker and
 * position during its refresh. Rendering uses a fixed template name.
 */
namespace Ralsalor.Markers.Components.ViewModels
{
  using System.Windows.Media;
  using Core.MarkerComponents;
  using Core.ViewModels.MarkerComponents;
  using Prism.Events;

  public class GeometryComponentViewModel : ComponentViewModel, IGeometryComponentViewModel
  {
    private StreamGeometry isFrameGeometry;
    private StreamGeometry isSideGeometry;
    private StreamGeometry isLayoutGeometry;
    private StreamGeometry isCutGeometry;
    private string isCutStrokeDash;

    public GeometryComponentViewModel(IEventAggregator eventAggregator) : base(eventAggregator)
    {
      Model = new TextViewModel(null);
      Depth = 99;
      // The dash pattern starts empty rather than null, so the first assignment of an empty value
      // raises no notification.
      CutStrokeDash = string.Empty;
    }

    public StreamGeometry FrameGeometry
    {
      get { return isFrameGeometry; }
      set
      {
        // The static Equals call accepts null on either side, so clearing a geometry or setting it
        // from null does not throw.
        if (Equals(isFrameGeometry, value))
          return;
        isFrameGeometry = value;
        RaisePropertyChanged(nameof(FrameGeometry));
      }
    }

    public StreamGeometry SideGeometry
    {
      get { return isSideGeometry; }
      set
      {
        if (Equals(value, isSideGeometry))
          return;
        isSideGeometry = value;
        RaisePropertyChanged(nameof(SideGeometry));
      }
    }

    public StreamGeometry CutGeometry
    {
      get { return isCutGeometry; }
      set
      {
        if (Equals(value, isCutGeometry))
          return;
        isCutGeometry = value;
        RaisePropertyChanged(nameof(CutGeometry));
      }
    }

    public StreamGeometry LayoutGeometry
    {
      get { return isLayoutGeometry; }
      set
      {
        if (Equals(value, isLayoutGeometry))
          return;
        isLayoutGeometry = value;
        RaisePropertyChanged(nameof(LayoutGeometry));
      }
    }

    public string CutStrokeDash
    {
      get
      {
        return isCutStrokeDash;
      }
      set
      {
        if (value == isCutStrokeDash)
          return;
        isCutStrokeDash = value;
        RaisePropertyChanged(nameof(CutStrokeDash));
      }
    }

    /// <summary>
    /// This uses the same colour rule as the frame: it returns "Red" unless the foreground itself
    /// is "Red".
    /// </summary>
    public string CutColor => ForegroundColor == "Red" ? "#ffdc3e" : "Red";

    public override string DataTemplateName => "GeometryComponentViewModelTemplate";

    public override bool IsMetadataSupported => false;

    /// <summary>
    /// The thickness is fixed and raises no notification.
    /// </summary>
    public double BorderThickness => 3.0;
  }
}
