/*
 * Checks the static lookups of DataDefinitions: which fields each source table offers, which unit
 * a field has, and which field holds its standard deviation. A lookup with no answer gives null,
 * except an undefined table, which throws.
 */
using System;
using System.Linq;
using Xunit;
using static MuSNATProcessAnalyzerGUI.Configuration.DataDefinitions;

namespace MuSNAT.Tests
{
    public class DataDefinitionsTests
    {
        [Fact]
        public void EveryTableOffersFieldsAndAnUnknownTableThrows()
        {
            // Enum.GetValues walks every defined SourceTable, so a table added to the enum without
            // fields fails this test.
            foreach (SourceTable table in Enum.GetValues(typeof(SourceTable)))
                Assert.NotEmpty(GetAvailableFields(table));
            Assert.Contains("Height", GetAvailableFields(SourceTable.EpochData));
            Assert.Contains("PllError", GetAvailableFields(SourceTable.DiscriminatorData));

            // The cast makes a SourceTable that the test expects to be undefined, and the lookup
            // must throw rather than give an empty list.
            Assert.Throws<ArgumentOutOfRangeException>(() => GetAvailableFields((SourceTable)99));
        }

        [Fact]
        public void UnitsGroupTheFieldsThatMayShareAGraph()
        {
            Assert.Equal("m", GetUnit("Height"));
            Assert.Equal("m/s", GetUnit("NorthVelocity"));
            Assert.Equal("deg", GetUnit("Latitude"));
            Assert.Equal("dBHz", GetUnit("Power"));
            Assert.Null(GetUnit("GpsWeek"));
            // Assert.Equal compares the two sequences element by element, so the "deg" fields must
            // also come back in this order.
            Assert.Equal(new[] { "Latitude", "Longitude", "Roll", "Pitch", "Yaw" },
                GetAvailableFields(SourceTable.GnssIns).Where(f => GetUnit(f) == "deg"));
        }

        [Fact]
        public void OnlyChannelFieldsWithADeviationColumnHaveAStdDevCompanion()
        {
            // A companion is the field name followed by "StdDiv". Height has no such column, and
            // null input gives null rather than an exception.
            Assert.Equal("RangeStdDiv", GetStdDivField("Range"));
            Assert.Equal("PowerStdDiv", GetStdDivField("Power"));
            Assert.Equal("RangeRateStdDiv", GetStdDivField("RangeRate"));
            Assert.Null(GetStdDivField("Height"));
            Assert.Null(GetStdDivField(null));
        }
    }
}
