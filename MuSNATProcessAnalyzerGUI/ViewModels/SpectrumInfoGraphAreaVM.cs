using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using System.Windows;
using MuSNATProcessAnalyzerGUI.Models;
using DynamicData;
using DynamicData.Binding;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using OxyPlot;




namespace MuSNATProcessAnalyzerGUI.ViewModels
{
    /// <summary>
    /// This class holds the view models for the spectrum information graph area
    /// It contains the section with all the heatmaps
    /// 
    /// Commands:
    /// AddGraphCommand (adds a new heatmap view model)
    /// </summary>
    public class SpectrumInfoGraphAreaVM : ReactiveObject
    {
        private FileConfiguration fileConfiguration;

        [Reactive] public ObservableCollection<HeatMapVM> Graphs { get; set; } 
        public ReactiveCommand<Unit, Unit> AddGraphCommand { get; }

        public SpectrumInfoGraphAreaVM(FileConfiguration file)
        {
            this.Graphs = new ObservableCollection<HeatMapVM>();

            fileConfiguration = file;

            // Enabled only while the file has at least one stream. WhenAnyValue watches the
            // Streams property itself, so this re-evaluates when Streams is reassigned, not when
            // its contents change.
            var canAddGraph = file.WhenAnyValue(f => f.Streams)
                .Select(x => x.ToList().Count > 0);
            AddGraphCommand = ReactiveCommand.Create(AddGraph, canAddGraph);

            // Throttle collapses a burst of range changes into one refresh, one second after the
            // last change, which then runs on the UI thread beside the adds and deletes. The
            // current range is also emitted on subscription, while Graphs is still empty.
            file.WhenAnyValue(f => f.SelectedSpectrumTimeTagRange)
                .Throttle(TimeSpan.FromSeconds(1))
                .ObserveOn(RxApp.MainThreadScheduler)
                .Subscribe(UpdateGraph);
        }

        /// <summary>
        /// The emitted range is not passed on; each map reloads through its own load method.
        /// </summary>
        private void UpdateGraph(TimeTagRange obj)
        {
            foreach (HeatMapVM map in Graphs)
            {
                // Bias, StdDiv and RMS reload stream data, and Waterfall reloads spectrum data.
                // Any other DisplayType is left untouched.
                switch (map.DisplayType)  // update all heatmapvms together if selected timetagranges is updated
                {
                    case "Bias":
                        map.LoadStreamGraphData();
                        break;
                    case "StdDiv":
                        map.LoadStreamGraphData();
                        break;
                    case "RMS":
                        map.LoadStreamGraphData();
                        break;
                    case "Waterfall":
                        map.LoadSpectrumData();
                        break;
                }
            }
        }


        /// <summary>
        /// Command to add a graph: adds a new heatmapvm
        /// </summary>
        public void AddGraph()
        {
            // Create and add the new Graph
            var graph = new HeatMapVM(fileConfiguration);
            // Every heatmap shares this area's FileConfiguration.
            Graphs.Add(graph);
        }
        public void DeleteGraph(HeatMapVM heatMapVM)
        {
            // Removing a map that is not in the list does nothing.
            Graphs.Remove(heatMapVM);
        }
    }
}
