using System;
using System.Reactive;
using System.Reactive.Linq;
using System.Windows;
using DynamicData.Binding;
using MuSNATProcessAnalyzerGUI.Models;
using ReactiveUI;
using DynamicData;
using System.IO;

namespace MuSNATProcessAnalyzerGUI.ViewModels
{
    /// <summary>
    /// This class holds the view model for the graph area
    /// It contains the graphs and a command for adding new ones
    /// 
    /// Commands:
    /// AddGraphCommand (adds a new graph)
    /// </summary>
    public class GraphAreaVM : ReactiveObject
    {
        /// <summary>
        /// The full list of <see cref="GraphVM"/>, bound to the view by the view model
        /// </summary>
        public IObservableCollection<GraphVM> Graphs { get; } = new ObservableCollectionExtended<GraphVM>();

        /// <summary>
        /// A command to add a new graph, bound to the UI button by the view model
        /// </summary>
        public ReactiveCommand<Unit, Unit> AddGraphCommand { get; }
        private FileConfiguration _currentFile;
        private IDisposable _graphsSubscription;

        public GraphAreaVM(AppConfiguration config)
        {
            // WhenAnyValue emits the current file immediately, so SetFile already runs during
            // construction.
            config.WhenAnyValue(x => x.CurrentFile)
                .Subscribe(SetFile);
            var canAddGraph = config.WhenAnyValue(x => x.CurrentFile)
                .Select(file => file != null);
            AddGraphCommand = ReactiveCommand.Create(AddGraph, canAddGraph);
        }

        private void SetFile(FileConfiguration file)
        {
            // The previous file's graphs are disposed and cleared first, so they never stay listed
            // or keep reloading. A null file leaves the list empty and keeps the previous
            // _currentFile.
            _graphsSubscription?.Dispose();
            Graphs.Clear();
            if (file == null) return;
            _currentFile = file;
            // Graphs mirrors file.Graphs: one GraphVM per configuration, with adds and removes
            // applied by Bind, and a removed GraphVM disposed. AddGraph therefore only changes the
            // model.
            _graphsSubscription = file.Graphs.Connect()
                .Transform(graphConfig => new GraphVM(file, graphConfig))
                .DisposeMany()
                .Bind(Graphs)
                .Subscribe();
        }

        /// <summary>
        /// Command to add a graph
        /// </summary>
        private void AddGraph()
        {
            // Reached only while canAddGraph is true, i.e. after SetFile has stored a non-null
            // file.
            _currentFile.AddGraph();
        }
    }
}
