/*
 * Checks NiceScale.Calculate. For a data range and a tick count, it returns a round tick spacing
 * plus a minimum and maximum on that spacing that enclose the data. When min equals max, including
 * zero, the spacing must still be positive.
 */
using SurfacePlot.Helpers;
using Xunit;

namespace MuSNAT.Tests
{
    public class NiceScaleTests
    {
        [Fact]
        public void TicksAreNiceMultiplesEnclosingTheData()
        {
            NiceScale.Calculate(-1234, 5678, 10, out _, out double tickSpacing, out double niceMin, out double niceMax);

            // With a spacing of 1000, -1234 rounds down to -2000 and 5678 rounds up to 6000.
            Assert.Equal((1000.0, -2000.0, 6000.0), (tickSpacing, niceMin, niceMax));
        }

        [Theory]
        [InlineData(5)]
        [InlineData(0)]
        public void AFlatSurfaceStillGetsAPositiveSpacing(double value)
        {
            NiceScale.Calculate(value, value, 10, out _, out double tickSpacing, out double niceMin, out double niceMax);

            Assert.True(tickSpacing > 0);
            // The spacing must be large enough to move niceMin, so stepping through the ticks
            // cannot stall.
            Assert.True(niceMin + tickSpacing > niceMin);
            Assert.InRange(value, niceMin, niceMax);
        }
    }
}
