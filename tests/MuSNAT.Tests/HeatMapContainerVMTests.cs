/*
 * Tests the waterfall view model. Spectra passed to LoadSpectrumData become a single heat map
 * series whose grid runs time by frequency. LoadStream draws one chosen report quantity as a line
 * over time and names that quantity in the title. Empty input of either kind leaves no series and
 * a plain default title. Each test builds its own view model, so the tests share no state.
 */
using System.Collections.Generic;
using System.Linq;
using MuSNAT.DataModel.Models;
using MuSNATWaterfall.ViewModels;
using OxyPlot.Series;
using Xunit;

namespace MuSNAT.Tests
{
    public class HeatMapContainerVMTests
    {
        [Fact]
        public void SpectraBecomeATimeByFrequencyWaterfall()
        {
            var times = new[] { 10.0, 11.0, 12.0 };
            var freqs = new[] { 1575.0, 1576.0, 1577.0, 1578.0 };
            // PSD is 10*i + j, so each value records its time index i and frequency index j; for
            // example, time 12 (i=2) at 1576 (j=1) gives 21.
            var spectra = times.SelectMany((t, i) => freqs.Select((f, j) =>
                new SingleSpectrum { TimeTag = t, Freq = f, PSD = 10 * i + j })).ToList();
            var vm = new HeatMapContainerVM();

            vm.LoadSpectrumData(spectra);

            var heatMap = Assert.IsType<HeatMapSeries>(Assert.Single(vm.StreamGraphModel.Series));
            // X spans the first to last time tag, and Y spans the lowest to highest frequency.
            Assert.Equal((10.0, 12.0, 1575.0, 1578.0), (heatMap.X0, heatMap.X1, heatMap.Y0, heatMap.Y1));
            Assert.Equal(3, heatMap.Data.GetLength(0));
            Assert.Equal(4, heatMap.Data.GetLength(1));
            // Data is indexed [time, frequency], so [2,1] holds 21 (time 12, 1576), and [0,3]
            // holds 3 (time 10, 1578).
            Assert.Equal(21, heatMap.Data[2, 1]);
            Assert.Equal(3, heatMap.Data[0, 3]);
        }

        [Theory]
        [InlineData("Bias", 1.0)]
        [InlineData("StdDiv", 2.0)]
        [InlineData("RMS", 3.0)]
        public void StreamTypeDrawsThatQuantityOverTime(string type, double expectedFirst)
        {
            var reports = new List<SingleSpectrumAnalyzerReport>
            {
                new SingleSpectrumAnalyzerReport { TimeTag = 5, Bias = 1, StdDiv = 2, RootMeanSquare = 3 },
                new SingleSpectrumAnalyzerReport { TimeTag = 6, Bias = 10, StdDiv = 20, RootMeanSquare = 30 }
            };
            var vm = new HeatMapContainerVM();

            vm.LoadStream(reports, type);

            var line = Assert.IsType<LineSeries>(vm.StreamGraphModel.Series.First());
            Assert.Equal(new[] { 5.0, 6.0 }, line.Points.Select(p => p.X));
            // The second report's values are ten times the first, so whichever quantity is picked,
            // its second point is expectedFirst times 10.
            Assert.Equal(new[] { expectedFirst, expectedFirst * 10 }, line.Points.Select(p => p.Y));
            Assert.Equal("Stream analysis " + type, vm.StreamGraphModel.Title);
        }

        [Fact]
        public void NoDataGivesTheDefaultCharts()
        {
            var vm = new HeatMapContainerVM();

            vm.LoadStream(new List<SingleSpectrumAnalyzerReport>(), "Bias");
            Assert.Equal("Stream analysis", vm.StreamGraphModel.Title);
            Assert.Empty(vm.StreamGraphModel.Series);

            // The same view model is reused here, so this call must replace the stream default
            // title with the waterfall default.
            vm.LoadSpectrumData(new List<SingleSpectrum>());
            Assert.Equal("Waterfallplot of the stream", vm.StreamGraphModel.Title);
            Assert.Empty(vm.StreamGraphModel.Series);
        }
    }
}
