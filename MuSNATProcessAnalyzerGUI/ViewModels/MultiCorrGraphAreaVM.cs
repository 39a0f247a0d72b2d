/*
 * Manages multi-correlation graphs in two collections, creating each graph from the shared
 * FileConfiguration and opening any of them in a full-screen view. Adding is enabled only once the
 * configuration holds multi-correlation time tags; deleting disposes the graph and may move one
 * graph across collections to restore the size rule.
 */
using MuSNATProcessAnalyzerGUI.Models;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reactive;
using System.Windows.Controls;
using System.IO;
using System.Media;
using OxyPlot;
using OxyPlot.Axes;
using OxyPlot.Series;
using SurfacePlot;
using System.Reactive.Linq;
using ReactiveUI.Legacy;
using System.Reactive.Concurrency;

namespace MuSNATProcessAnalyzerGUI.ViewModels
{
    /// <summary>
    /// Splits graphs across two collections, shown as two columns; Even always holds as many as
    /// Odd or one more.
    /// </summary>
    public class MultiCorrGraphAreaVM : ReactiveObject
    {
        [Reactive] public ObservableCollection<MultiCorrPlotWrapperVM> Graphs_Even { get; set; } = new ObservableCollection<MultiCorrPlotWrapperVM>();
        [Reactive] public ObservableCollection<MultiCorrPlotWrapperVM> Graphs_Odd { get; set; } = new ObservableCollection<MultiCorrPlotWrapperVM>();
        public ReactiveCommand<Unit, Unit> AddGraphCommand { get; }
        FileConfiguration _fileConfiguration;
        public MultiCorrGraphAreaVM(FileConfiguration file)
        {
            _fileConfiguration = file;
            // Tracks MultiCorrTimeTagTicks: each reported change re-checks Count, and a Count of
            // zero disables AddGraphCommand.
            IObservable<bool> atLeastOnePoint = file.WhenAnyValue(x => x.MultiCorrTimeTagTicks).Select(x => x.Count > 0);
            AddGraphCommand = ReactiveCommand.Create(AddGraph, atLeastOnePoint);
        }
        public void AddGraph()
        {
            // On a tie the new graph goes to Even, otherwise to Odd; starting empty, sizes go 1/0,
            // 1/1, 2/1, 2/2.
            if (Graphs_Even.Count <= Graphs_Odd.Count)
            {
                Graphs_Even.Add(new MultiCorrPlotWrapperVM(_fileConfiguration));
            } else
            {
                Graphs_Odd.Add(new MultiCorrPlotWrapperVM(_fileConfiguration));
            }
        }
        public void DeleteGraph(MultiCorrPlotWrapperVM surfacePlotWrapperVM)
        {
            // Membership in Even decides the collection; anything else is treated as belonging to
            // Odd.
            if (Graphs_Even.Contains(surfacePlotWrapperVM))
            {
                Graphs_Even.Remove(surfacePlotWrapperVM);
            } else
            {
                Graphs_Odd.Remove(surfacePlotWrapperVM);
            }

            // Disposed after removal; the null-conditional call skips disposal for a null
            // argument.
            surfacePlotWrapperVM?.Dispose();

            // maintain balance between collections
            if (Graphs_Even.Count < Graphs_Odd.Count)
            {
                var tmp = Graphs_Odd.Last();
                Graphs_Odd.Remove(tmp);
                Graphs_Even.Add(tmp);
            }
            else if (Graphs_Even.Count - Graphs_Odd.Count == 2)
            {
                var tmp = Graphs_Even.Last();
                Graphs_Even.Remove(tmp);
                Graphs_Odd.Add(tmp);
            }
        }
        public void LoadFullscreenView(MultiCorrPlotWrapperVM surfacePlotWrapperVM)
        {
            SurfaceFullscreenView fullscreenView = new SurfaceFullscreenView(surfacePlotWrapperVM.SurfacePlotVM);
            fullscreenView.Show();
        }
    }
}
