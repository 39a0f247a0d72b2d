namespace SurfacePlot
{
    /// <summary>
    /// The kind of surface a plot shows; its name is the plot's title.
    /// </summary>
    public enum SurfacePlotType
    {
        Acquistion,
        MultiCorrelation
    }
}
