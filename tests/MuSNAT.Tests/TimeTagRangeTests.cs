/*
 * Checks TimeTagRange: building it from a centre and width, equality within 100 microseconds,
 * comparison against null, and NaN bounds being stored as zero.
 */
using MuSNATProcessAnalyzerGUI.Models;
using Xunit;

namespace MuSNAT.Tests
{
    public class TimeTagRangeTests
    {
        [Fact]
        public void WindowIsBuiltFromCentreAndWidthAndComparedWithin100Microseconds()
        {
            var window = TimeTagRange.CenterWidth(10, 4);
            Assert.Equal((8.0, 12.0, 4.0, 10.0), (window.Min, window.Max, window.Width, window.Center));

            // 8.00005 differs from 8 by 50 microseconds, which is inside the tolerance; 8.001
            // differs by 1 millisecond, which is outside it.
            Assert.True(window == new TimeTagRange(8.00005, 12));
            Assert.True(window != new TimeTagRange(8.001, 12));
            Assert.False(window == null);
            Assert.Equal((0.0, 0.0), (new TimeTagRange(double.NaN, double.NaN).Min, new TimeTagRange(double.NaN, double.NaN).Max));
        }
    }
}
