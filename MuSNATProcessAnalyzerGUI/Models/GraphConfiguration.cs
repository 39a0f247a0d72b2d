/*
 * Describes one graph as a list of y data fields plus three switches for its trend and average.
 * Unit comes from GetUnit applied to the last field's name, and UnitIsLocked is true once more
 * than one field is present.
 */
using DynamicData;
using static MuSNATProcessAnalyzerGUI.Configuration.DataDefinitions;
using System.Reactive.Linq;
using MuSNATProcessAnalyzerGUI.ViewModels;
using System.Linq;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace MuSNATProcessAnalyzerGUI.Models
{
    public class GraphConfiguration : ReactiveObject
    {
        [Reactive]
        public SourceList<DataField> YSources { get; set; }

        [Reactive]
        public bool ShowTrend { get; set; }

        [Reactive]
        public bool SubtractTrend { get; set; }

        [Reactive]
        public bool SubtractAverage { get; set; }

        public GraphConfiguration()
        {
            YSources = new SourceList<DataField>();
        }

        /// <summary>
        /// Computed on each read, with null passed to GetUnit when there are no fields; neither
        /// property raises change notifications.
        /// </summary>
        public string Unit => GetUnit(YSources.Items.LastOrDefault()?.FieldName);

        public bool UnitIsLocked => YSources.Count > 1;
    }
}
