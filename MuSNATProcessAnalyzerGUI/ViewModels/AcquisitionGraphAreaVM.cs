/*
 * Lays out acquisition graphs in two collections that the view shows side by side, creating each
 * graph from the shared FileConfiguration. AddGraph and DeleteGraph together keep Graphs_Even
 * equal in size to Graphs_Odd or one larger, and a delete may move one graph across to restore
 * that. Adding is allowed only once the configuration holds acquisition time tags.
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
    public class AcquisitionGraphAreaVM : ReactiveObject
    {
        [Reactive] public ObservableCollection<AcquisitionPlotWrapperVM> Graphs_Even { get; set; } = new ObservableCollection<AcquisitionPlotWrapperVM>();
        [Reactive] public ObservableCollection<AcquisitionPlotWrapperVM> Graphs_Odd { get; set; } = new ObservableCollection<AcquisitionPlotWrapperVM>();
        public ReactiveCommand<Unit, Unit> AddGraphCommand { get; }
        FileConfiguration _fileConfiguration;
        public AcquisitionGraphAreaVM(FileConfiguration file)
        {
            _fileConfiguration = file;
            // Re-evaluated whenever AcquisitionTimeTagTicks is reported as changed; while its
            // Count is zero the add command stays disabled.
            IObservable<bool> atLeastOnePoint = file.WhenAnyValue(x => x.AcquisitionTimeTagTicks).Select(x => x.Count > 0);
            AddGraphCommand = ReactiveCommand.Create(AddGraph, atLeastOnePoint);
        }
        public void AddGraph()
        {
            // Ties go to Even, so sizes run 0/0, 1/0, 1/1, 2/1, and Even never falls behind Odd.
            if (Graphs_Even.Count <= Graphs_Odd.Count)
            {
                Graphs_Even.Add(new AcquisitionPlotWrapperVM(_fileConfiguration));
            } else
            {
                Graphs_Odd.Add(new AcquisitionPlotWrapperVM(_fileConfiguration));
            }
        }
        public void DeleteGraph(AcquisitionPlotWrapperVM surfacePlotWrapperVM)
        {
            // A graph not found in Even is removed from Odd; Remove there returns false if it is
            // absent as well.
            if (Graphs_Even.Contains(surfacePlotWrapperVM))
            {
                Graphs_Even.Remove(surfacePlotWrapperVM);
            } else
            {
                Graphs_Odd.Remove(surfacePlotWrapperVM);
            }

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
        public void LoadFullscreenView(AcquisitionPlotWrapperVM surfacePlotWrapperVM)
        {
            // The new view is handed the same SurfacePlotVM instance the wrapper holds.
            SurfaceFullscreenView fullscreenView = new SurfaceFullscreenView(surfacePlotWrapperVM.SurfacePlotVM);
            fullscreenView.Show();
        }
    }
}
