/*
 * Checks a SourceFieldSelector built for a graph whose Y sources already fix a unit. The selector
 * keeps the default EpochData table but offers and selects no field when that table has none in
 * the unit. The graph's existing sources are left untouched.
 */
using System.Linq;
using DynamicData;
using MuSNATProcessAnalyzerGUI.Models;
using MuSNATProcessAnalyzerGUI.ViewModels;
using Xunit;
using static MuSNATProcessAnalyzerGUI.Configuration.DataDefinitions;

namespace MuSNAT.Tests
{
    public class SourceFieldSelectorTests
    {
        [Fact]
        public void ATableWithNoFieldOfTheLockedUnitOffersNoField()
        {
            // Two power lines lock the unit to dBHz, which no field of the default EpochData table has.
            var graph = new GraphConfiguration();
            graph.YSources.Add(new DataField { Table = SourceTable.ChannelData, FieldName = "Power" });
            graph.YSources.Add(new DataField { Table = SourceTable.ChannelData, FieldName = "Power" });

            var selector = new SourceFieldSelector(graph, null);

            Assert.Equal(SourceTable.EpochData, selector.SelectedSourceTable);
            Assert.Empty(selector.FieldOptions);
            Assert.Null(selector.SelectedSourceField);
            // Building the selector must not remove or change the sources already on the graph.
            Assert.Equal(new[] { "Power", "Power" }, graph.YSources.Items.Select(f => f.FieldName));
        }
    }
}
