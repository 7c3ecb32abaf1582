/*
 * Holds document-level marker settings as plain get/set properties: full-cut and half-cut types,
 * center line, underline and marker orientation. No setter raises a change notification, so a
 * bound view is not told when code changes a value.
 */
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.ViewModels;
using Norbeza.Core.Components.Enums;
using FullCut = Norbeza.Core.Components.Enums.FullCut;
using MarkerSeparator = Norbeza.Core.Components.Enums.MarkerSeparator;

namespace Ralsalor.NavigatorPane.ViewModels
{
  public class DocumentSettingsViewModel : IDocumentSettingsViewModel
  {
    private FullCut _fullCutSettings;
    private MarkerSeparator _halfCutSettings;
    private bool _centerLine;
    private bool _underLine;
    private MarkerOrientation _markerOrientation;

    public FullCut FullCutSettings
    {
      get { return _fullCutSettings; }
      set { _fullCutSettings = value; }
    }

    public MarkerSeparator HalfCutSettings
    {
      get { return _halfCutSettings; }
      set { _halfCutSettings = value; }
    }

    public bool CenterLine
    {
      get { return _centerLine; }
      set { _centerLine = value; }
    }

    public bool UnderLine
    {
      get { return _underLine; }
      set { _underLine = value; }
    }

    public MarkerOrientation MarkerOrientation
    {
      get { return _markerOrientation; }
      set { _markerOrientation = value; }
    }
  }
}
