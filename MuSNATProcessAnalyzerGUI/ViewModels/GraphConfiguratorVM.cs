using System.Reactive;
using DynamicData;
using MuSNATProcessAnalyzerGUI.Models;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace MuSNATProcessAnalyzerGUI.ViewModels
{
    /// <summary>
    /// This view model is used to manage the functionality enabled by each of the options configured by the user for each of the Graph controls.
    /// </summary>
    public class GraphConfiguratorVM : ReactiveObject
    {
        /// <summary>
        /// Command to delete the graph. 
        /// </summary>
        public ReactiveCommand<Unit, bool> DeleteGraphCommand { get; }
        
        /// <summary>
        /// Manages the open/close state of the details sections that make up the Graph ui.
        /// NOTE: This is not subscribed to anywhere as a Two-Way Bind is used in the view.
        /// </summary>
        public readonly Expander Expander;

        /// <summary>
        /// Manages the functionality controlled by the source selector controls.
        /// </summary>
        public readonly SourceFieldSelector SourceFieldSelector;
        
        /// <summary>
        /// Manages the functionality controlled by the define post processing controls.
        /// </summary>
        public readonly PostProcessor PostProcessor;

        /// <summary>
        /// The delete command comes from the owner, so the owner decides how the graph is removed.
        /// The configurator only exposes it.
        /// </summary>
        public GraphConfiguratorVM(GraphConfiguration graphConfiguration, ReactiveCommand<Unit, bool> deleteGraphCommand, GraphVM graphVM)
        {
            Expander = new Expander();
            // The selector needs graphVM for its PlotModel when clearing annotations.
            // PostProcessor writes straight into graphConfiguration.
            SourceFieldSelector = new SourceFieldSelector(graphConfiguration, graphVM);
            PostProcessor = new PostProcessor(graphConfiguration);

            DeleteGraphCommand = deleteGraphCommand;
        }

        
    }
}
