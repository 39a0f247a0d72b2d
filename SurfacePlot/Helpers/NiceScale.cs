using System;

namespace SurfacePlot.Helpers
{
    /// <summary>
    /// Axis scale with "nice" tick spacings: 1, 2 or 5 times a power of ten, with about maxTicks ticks
    /// between niceMin and niceMax, the multiples of the spacing that enclose [min, max].
    /// </summary>
    public static class NiceScale
    {
        public static void Calculate(double min, double max, int maxTicks,
            out double range, out double tickSpacing, out double niceMin, out double niceMax)
        {
            // A flat range (min equals max) takes its span from the size of the value, so the
            // spacing stays positive and a loop stepping by it ends.
            var span = max > min ? max - min : Math.Abs(min) > 0 ? Math.Abs(min) : 1;
            range = NiceNumber(span, false);
            tickSpacing = NiceNumber(range / (maxTicks - 1), true);
            niceMin = Math.Floor(min / tickSpacing) * tickSpacing;
            niceMax = Math.Ceiling(max / tickSpacing) * tickSpacing;
        }

        /// <summary>
        /// The nice number near value: rounded to the nearest, or else the smallest not below it.
        /// </summary>
        private static double NiceNumber(double value, bool round)
        {
            var power = Math.Pow(10, Math.Floor(Math.Log10(value)));
            var fraction = value / power;
            double niceFraction;
            if (round)
                niceFraction = fraction < 1.5 ? 1 : fraction < 3 ? 2 : fraction < 7 ? 5 : 10;
            else
                niceFraction = fraction <= 1 ? 1 : fraction <= 2 ? 2 : fraction <= 5 ? 5 : 10;
            return niceFraction * power;
        }
    }
}
