/*
 * Creates drawing wrappers: the base form makes one for measuring at a DPI, and the generic form
 * adds canvas creation and a wrapper that draws onto that canvas.
 */
namespace Ralsalor.Common.Graphics
{
    public interface IGraphicsFactory
    {
        IGraphicsWrapper CreateGraphicsForMeasurement(float dpi);
    }

    public interface IGraphicsFactory<TCanvas> : IGraphicsFactory
    {
        TCanvas CreateCanvas(float width, float height, float dpi);
        IGraphicsWrapper CreateGraphics(TCanvas source);
    }
}
