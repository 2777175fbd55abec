using NGraphics;
using Seldevel.Model;

namespace Seldevel.ViewModel
{
    /// <summary>
    /// Reports how much of a chart has been drawn (0 to 1).
    /// </summary>
    public delegate void RenderProgress(float done);

    /// <summary>
    /// Draws a route's chart over a chart window onto a canvas the caller makes in the size the
    /// chart needs. The renderer stand-in records nothing drawn, so only the canvas is made.
    /// </summary>
    public class ChartRenderer
    {
        public delegate IImageCanvas ChartRenderCallback(double width, double height);

        private readonly CollectorRoute route;
        private readonly ChartWindow window;

        public ChartRenderer(CollectorRoute route, ChartWindow window)
        {
            this.route = route;
            this.window = window;
        }

        public IImageCanvas Render(double height, double width, ColumnDefCollection columns, RenderProgress progress, ChartRenderCallback createCanvas)
        {
            IImageCanvas canvas = createCanvas(width, height);
            progress?.Invoke(1f);
            return canvas;
        }
    }
}
