using System;
using System.Reactive.Linq;
using MuSNATProcessAnalyzerGUI.Models;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace MuSNATProcessAnalyzerGUI.ViewModels
{
    /// <summary>
    /// This class manages the functionality associated with the ability of the user to 
    /// define processing options for the graph outputs
    /// </summary>
    public class PostProcessor : ReactiveObject
    {
        private readonly GraphConfiguration _graphConfiguration;

        /// <summary>
        /// Flags if the PostProcessor controls and the Graph they manipulate are enabled.
        /// </summary>
        [Reactive] public bool Enabled { get; private set; }
        
        /// <summary>
        /// Flags if the user chose to include to the generated drawing the trenddata determined by post processing the raw data fields.
        /// </summary>
        [Reactive] public bool ShowTrend { get; set; }
        
        /// <summary>
        /// Flags if the user chose to subtract the trenddata determined by post processing the raw data fields.
        /// </summary>
        [Reactive] public bool SubtractTrend { get; set; }
        
        /// <summary>
        /// Flags if the user chose to subtract the mean of the raw data fields.
        /// </summary>
        [Reactive] public bool SubtractAverage { get; set; }

        public PostProcessor(GraphConfiguration graphConfiguration)
        {
            Enabled = true;
            _graphConfiguration = graphConfiguration;
            
            // WhenAnyValue emits the current values on subscription. Update therefore runs once
            // here and writes the default false options into the configuration.
            this.WhenAnyValue(x => x.ShowTrend, x => x.SubtractTrend, x=> x.SubtractAverage)
                .Do(_ => Update())
                .Subscribe();
        }

        /// <summary>
        /// This function is called when any of the post processing controls updates its state.
        /// </summary>
        private void Update()
        {
            // post processing options are mutual exclusive.
            if (SubtractTrend) SubtractAverage = false;
            // SubtractTrend is checked first, so it wins. Turning SubtractAverage on while
            // SubtractTrend is on is undone at once; SubtractTrend must be cleared first. The
            // reset re-enters Update, which then finds a consistent state.
            if (SubtractAverage) SubtractTrend = false;
            
            // update the Graph Configuration owning this object with the new post processing settings.
            _graphConfiguration.ShowTrend = ShowTrend;
            // ShowTrend is independent and can be combined with either subtraction.
            _graphConfiguration.SubtractAverage = SubtractAverage;
            _graphConfiguration.SubtractTrend = SubtractTrend;
        }
    }
}
