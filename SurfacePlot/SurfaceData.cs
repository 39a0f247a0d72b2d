namespace SurfacePlot
{
    /// <summary>
    /// A surface to plot: ZValues[i, j] lies over YValues[i] and XValues[j]. A null value is a
    /// missing sample.
    /// </summary>
    public class SurfaceData
    {
        public string XLabel { get; set; }
        public string YLabel { get; set; }
        public string ZLabel { get; set; }
        public double?[] XValues { get; set; }
        public double?[] YValues { get; set; }
        public double?[,] ZValues { get; set; }
    }
}
