/*
 * Mutable holder of one XYSampling value for a plot series.
 */
using static MuSNATProcessAnalyzerGUI.Services.DataLoader;

namespace MuSNATProcessAnalyzerGUI.Models
{
    public class PlotSeriesTag
    {
        public XYSampling Sampling { get; set; }
    }
}
