using System.Windows.Media;

namespace SurfacePlot.Helpers
{
    public static class PlotPalette
    {
        /// <summary>
        /// Gradient from blue at the lowest Z (offset 0) to red at the highest (offset 1). New stops
        /// are made on every read, so each brush owns its own.
        /// </summary>
        public static GradientStop[] Colors => new[]
        {
            new GradientStop(Color.FromRgb(0, 0, 255), 0),
            new GradientStop(Color.FromRgb(0, 255, 255), 0.25),
            new GradientStop(Color.FromRgb(0, 255, 0), 0.5),
            new GradientStop(Color.FromRgb(255, 255, 0), 0.75),
            new GradientStop(Color.FromRgb(255, 0, 0), 1)
        };
    }
}
