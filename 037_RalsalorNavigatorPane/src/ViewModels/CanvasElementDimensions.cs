/*
 * Holds an element's left and top position and its width and height as integers, set once in the
 * constructor and read-only afterwards.
 */
namespace Ralsalor.NavigatorPane.ViewModels
{
  public class CanvasElementDimensions
  {
    private readonly int _left;
    private readonly int _top;
    private readonly int _width;
    private readonly int _height;

    /// <summary>
    /// No checks are made, so negative or zero sizes are kept as given.
    /// </summary>
    public CanvasElementDimensions(int left, int top, int width, int height)
    {
      _left = left;
      _top = top;
      _width = width;
      _height = height;
    }

    public int Left
    {
      get { return _left; }
    }

    public int Top
    {
      get { return _top; }
    }

    public int Width
    {
      get { return _width; }
    }

    public int Height
    {
      get { return _height; }
    }
  }
}
