using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Media;
using MuSNATMap.Annotations;
using MuSNATMap.Interfaces;
using OxyPlot;
using OxyPlot.Axes;
using OxyPlot.Series;

namespace MuSNATMap.ViewModels
{
    /// <summary>
    /// View model behind the map. Epoch and auxiliary positions are drawn as points at (Longitude,
    /// Latitude), one series per pin Type, and only the pins whose TimeStamp lies in the time
    /// window show. A left click on a pin hands its TimeStamp on; a right click hands on its
    /// TimeStamp and its series' colour.
    /// </summary>
    public class MapContainerVM : INotifyPropertyChanged
    {
        private readonly List<MapPin> _epochPins = new List<MapPin>();
        private readonly List<MapPin> _auxiliaryPins = new List<MapPin>();

        /// <summary>
        /// Every type seen so far, in order; its index picks the colour, so a type keeps its colour
        /// while the time window moves.
        /// </summary>
        private readonly List<string> _types = new List<string>();

        private double _timeMin = double.MinValue;
        private double _timeMax = double.MaxValue;
        private Action<double> _selectedCoordPoint;
        private Action<double, Color> _selectedLine;

        private PlotModel plotModel;

        public PlotModel PlotModel
        {
            get { return plotModel; }
            set
            {
                plotModel = value;
                OnPropertyChanged();
            }
        }

        public MapContainerVM(Visibility legendVisibility)
        {
            // The model is kept for the view's lifetime, so a zoomed map stays zoomed while the
            // pins are redrawn.
            PlotModel = new PlotModel { IsLegendVisible = legendVisibility == Visibility.Visible, LegendTitle = "Position source" };
            PlotModel.Axes.Add(new LinearAxis { Position = AxisPosition.Bottom, Title = "Longitude", Unit = "deg", MajorGridlineStyle = LineStyle.Solid });
            PlotModel.Axes.Add(new LinearAxis { Position = AxisPosition.Left, Title = "Latitude", Unit = "deg", MajorGridlineStyle = LineStyle.Solid });
        }

        /// <summary>
        /// Replaces the epoch positions and shows those in [min, max].
        /// </summary>
        public void LoadDataToMap(List<MapPin> pins, double min, double max)
        {
            _epochPins.Clear();
            _epochPins.AddRange(pins);
            UpdateTimeRange(min, max);
        }

        /// <summary>
        /// Replaces the auxiliary positions; they show within the current time window.
        /// </summary>
        public void LoadAuxiliaryDataToMap(List<MapPin> pins)
        {
            _auxiliaryPins.Clear();
            _auxiliaryPins.AddRange(pins);
            DrawPins();
        }

        public void UpdateTimeRange(double min, double max)
        {
            _timeMin = min;
            _timeMax = max;
            DrawPins();
        }

        public void SetDelegateForSelectedCoordPoint(Action<double> selectedCoordPoint)
        {
            _selectedCoordPoint = selectedCoordPoint;
        }

        public void SetDelegateForSelectedLine(Action<double, Color> selectedLine)
        {
            _selectedLine = selectedLine;
        }

        private void DrawPins()
        {
            PlotModel.Series.Clear();
            var pinsInWindow = _epochPins.Concat(_auxiliaryPins).Where(p => p.TimeStamp >= _timeMin && p.TimeStamp <= _timeMax);
            foreach (var pinsOfType in pinsInWindow.GroupBy(p => p.Type))
            {
                if (!_types.Contains(pinsOfType.Key))
                    _types.Add(pinsOfType.Key);
                var series = new ScatterSeries
                {
                    Title = pinsOfType.Key,
                    MarkerType = MarkerType.Circle,
                    MarkerFill = PlotModel.DefaultColors[_types.IndexOf(pinsOfType.Key) % PlotModel.DefaultColors.Count]
                };
                series.Points.AddRange(pinsOfType.Select(p => new ScatterPoint(p.Longitude, p.Latitude, tag: p)));
                series.MouseDown += OnPinMouseDown;
                PlotModel.Series.Add(series);
            }
            PlotModel.InvalidatePlot(true);
        }

        private void OnPinMouseDown(object sender, OxyMouseDownEventArgs e)
        {
            var series = (ScatterSeries)sender;
            var pin = (MapPin)series.Points[(int)Math.Round(e.HitTestResult.Index)].Tag;
            if (e.ChangedButton == OxyMouseButton.Left)
            {
                _selectedCoordPoint?.Invoke(pin.TimeStamp);
            }
            else if (e.ChangedButton == OxyMouseButton.Right)
            {
                var color = series.MarkerFill;
                _selectedLine?.Invoke(pin.TimeStamp, Color.FromArgb(color.A, color.R, color.G, color.B));
            }
            e.Handled = true;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        [NotifyPropertyChangedInvocator]
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
