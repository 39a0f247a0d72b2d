/*
 * Tests the LineSeries helper extensions. They cover a least-squares slope and intercept, a trend
 * line drawn between the first and last X, subtraction of the mean or of that trend, a standard
 * deviation that divides by the point count, and a time window that keeps neighbouring samples.
 */
using System.Linq;
using MuSNATProcessAnalyzerGUI.Helper;
using OxyPlot;
using OxyPlot.Series;
using Xunit;

namespace MuSNAT.Tests
{
    public class LineSeriesExtensionsTests
    {
        /// <summary>
        /// Every series gets the same title, so a test can check that derived series carry it over.
        /// </summary>
        private static LineSeries Series(params (double X, double Y)[] points)
        {
            var series = new LineSeries { Title = "Height" };
            series.Points.AddRange(points.Select(p => new DataPoint(p.X, p.Y)));
            return series;
        }

        [Fact]
        public void LeastSquaresFitGivesSlopeInterceptAndTrend()
        {
            // Points scattered about y = 2x + 1.
            var series = Series((0, 1.5), (1, 2.5), (2, 5.5), (3, 6.5));

            var (slope, intercept) = series.GetSlopeAndIntercept();
            // Mean x is 1.5 and mean y is 4; sum(dx*dy) is 9 and sum(dx²) is 5, so the slope is
            // 1.8 and the intercept is 4 - 1.8*1.5 = 1.3.
            Assert.Equal(1.8, slope, 10);
            Assert.Equal(1.3, intercept, 10);

            var trend = series.CreateTrendFromSeries();
            // The trend has just two points, at the first and last X: 1.3 at x=0 and 1.3 + 1.8*3 =
            // 6.7 at x=3.
            Assert.Equal(new[] { (0.0, 1.3), (3.0, 6.7) }, trend.Points.Select(p => (p.X, System.Math.Round(p.Y, 10))));
        }

        [Fact]
        public void SubtractionsRemoveTheAverageOrTheTrend()
        {
            var series = Series((0, 2), (1, 4), (2, 9));

            // The mean of 2, 4 and 9 is 5.
            Assert.Equal(new[] { -3.0, -1.0, 4.0 }, series.SubtractAverage().Points.Select(p => p.Y));

            var detrended = series.SubtractTrend();
            // The fit here gives slope 3.5 and intercept 1.5, so the trend is 1.5, 5 and 8.5,
            // leaving residuals of 0.5, -1 and 0.5.
            Assert.Equal(new[] { 0.5, -1.0, 0.5 }, detrended.Points.Select(p => System.Math.Round(p.Y, 10)));
            Assert.Equal(new[] { 0.0, 1.0, 2.0 }, detrended.Points.Select(p => p.X));
            Assert.Equal("Height", detrended.Title);
        }

        [Fact]
        public void StandardDeviationIsTheRootOfTheMeanSquaredDeviation()
        {
            var series = Series((0, 1), (1, 2), (2, 3));

            // The mean is 2 and the squared deviations are 1, 0 and 1, so their sum of 2 is
            // divided by n=3, not n-1.
            Assert.Equal(System.Math.Sqrt(2.0 / 3), series.GetStandardDeviationY(series.GetAverageY()), 10);
        }

        [Fact]
        public void TimeRangeKeepsOneSampleBeyondEachEdge()
        {
            var series = Series(Enumerable.Range(0, 11).Select(x => ((double)x, 0.0)).ToArray());

            var inRange = series.GetPointsInTimeRange(3, 6);

            // The window 3..6 also keeps x=2 and x=7, one sample past each edge.
            Assert.Equal(new[] { 2.0, 3.0, 4.0, 5.0, 6.0, 7.0 }, inRange.Points.Select(p => p.X));
        }
    }
}
