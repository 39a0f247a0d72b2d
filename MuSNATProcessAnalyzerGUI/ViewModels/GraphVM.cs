/*
 * Builds and maintains the OxyPlot chart for one graph configuration of a loaded file. Changes to
 * the graph settings, its Y sources, the file's channels, a forced refresh or the selected time
 * range all fire one trigger. The trigger runs through ThrottleAsync into CreateLineSeries, which
 * loads each source, converts angles, assigns colours and applies the configured transforms.
 * UpdatePlotModel then builds a fresh PlotModel, carries over the annotations and computes
 * statistics. The X axis writes pans and zooms back into the shared SelectedTimeTagRange, and that
 * change fires the trigger again.
 */
using DynamicData;
using MuSNATProcessAnalyzerGUI.Helper;
using MuSNATProcessAnalyzerGUI.Models;
using MuSNATProcessAnalyzerGUI.Services;
using OxyPlot;
using OxyPlot.Annotations;
using OxyPlot.Axes;
using OxyPlot.Series;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;
using LineAnnotation = OxyPlot.Annotations.LineAnnotation;
using LineSeries = OxyPlot.Series.LineSeries;

namespace MuSNATProcessAnalyzerGUI.ViewModels
{
    /// <summary>
    /// Disposing ends every subscription made in SetupSubscriptions; nothing else is released.
    /// </summary>
    public class GraphVM : ReactiveObject, IDisposable
    {
        /// <summary>
        /// Created once from the file path; every source load in CreateLineSeries goes through this
        /// instance.
        /// </summary>
        private readonly DataLoader _dataLoader;
        private readonly FileConfiguration _fileConfiguration;
        private readonly GraphConfiguration _graphConfiguration;
        
        /// <summary>
        /// All change streams feed this trigger, and only its output rebuilds the plot.
        /// </summary>
        private readonly ReactiveTrigger _plotUpdates;
        private readonly CompositeDisposable _subscriptions = new CompositeDisposable();

        /// <summary>
        /// Maps a series title to its palette colour, so a title keeps the same colour across
        /// reloads of this view model.
        /// </summary>
        private Dictionary<string, Color> _graphTypeColorDict;
        /// <summary>
        /// Next palette slot to hand out; it only grows until CreateLineSeries resets it.
        /// </summary>
        private int _colorIndex;

        [Reactive]
        public PlotModel PlotModel { get; private set; }

        [Reactive]
        public double? AverageValue { get; private set; }

        [Reactive]
        public double? DeviationValue { get; private set; }

        [Reactive]
        public double? TrendSlopeValue { get; private set; }

        /// <summary>
        /// Set true after a rebuild when any series carries a PlotSeriesTag whose sampling step is
        /// above 1.
        /// </summary>
        [Reactive]
        public bool OmitsPoints { get; set; }

        public GraphConfiguratorVM ConfiguratorVM { get; }

        public GraphVM(FileConfiguration fileConfiguration, GraphConfiguration graphConfiguration)
        {
            _fileConfiguration = fileConfiguration;
            _graphConfiguration = graphConfiguration;
            _dataLoader = new DataLoader(_fileConfiguration.FilePath);

            // The true argument makes the trigger fire once at start, so the first plot is built
            // without waiting for a change.
            _plotUpdates = new ReactiveTrigger(true);
            _graphTypeColorDict = new Dictionary<string, Color>();
            _colorIndex = 0;

            ConfiguratorVM = CreateConfiguratorVM();
            SetupSubscriptions();
        }

        private GraphConfiguratorVM CreateConfiguratorVM()
        {
            // The command removes this graph's configuration from the file's graph list.
            var deleteCommand = ReactiveCommand.Create(() => _fileConfiguration.Graphs.Remove(_graphConfiguration));
            return new GraphConfiguratorVM(_graphConfiguration, deleteCommand, this);
        }

        private void SetupSubscriptions()
        {
            // Each of these five streams only fires the trigger, so bursts of changes all reach
            // the same throttled load.
            _graphConfiguration.Changed.Subscribe(_plotUpdates.Trigger).DisposeWith(_subscriptions);
            _graphConfiguration.YSources.Connect().Subscribe(_plotUpdates.Trigger).DisposeWith(_subscriptions);
            _fileConfiguration.Channels.ItemChanged.Subscribe(_plotUpdates.Trigger).DisposeWith(_subscriptions);
            _fileConfiguration.ForceRefresh.Subscribe(_plotUpdates.Trigger).DisposeWith(_subscriptions);
            // The X axis AxisChanged handler writes this property, so a pan or zoom on the plot
            // leads to a reload.
            _fileConfiguration.WhenAnyValue(x => x.SelectedTimeTagRange).Subscribe(_plotUpdates.Trigger).DisposeWith(_subscriptions);
            
            _plotUpdates
                .ThrottleAsync(_ => CreateLineSeries())
                .Subscribe(UpdatePlotModel)
                .DisposeWith(_subscriptions);
            
            // The hover line is replaced on each change, while selected time tags add persistent
            // lines.
            _fileConfiguration.WhenAnyValue(x => x.SelectTimeStampCoord).Subscribe(ShowLineAtTimestamp).DisposeWith(_subscriptions);
            _fileConfiguration.WhenAnyValue(t => t.SelectedTimetagCoord).Subscribe((t) =>
            {
                // A value of -1 or less means no selection. Persistent lines are added here and
                // never removed by this class.
                if (t > -1)
                    ShowPersistendLineAtTimestamp(t);
            }).DisposeWith(_subscriptions);
        }

        /// <summary>
        /// Ends every subscription, so a removed graph no longer reloads.
        /// </summary>
        public void Dispose() => _subscriptions.Dispose();

        private async Task<List<LineSeries>> CreateLineSeries()
        {
            var allSeries = new List<LineSeries>();
            // The color index is reset when it equals the last palette index at the start of a
            // load, and is taken modulo the palette length, so new titles reuse the palette.
            if (_colorIndex.Equals(Palette.Colors.Length - 1))
                _colorIndex = 0;

            // Palette colours are applied only when more than one source is plotted; a single
            // source keeps the colour the loader gave it.
            bool isMultiSource = _graphConfiguration.YSources.Items.Count() > 1;

            foreach (var source in _graphConfiguration.YSources.Items)
            {
                // Each load is awaited in turn, so sources load one after another and keep their
                // order in the result.
                var newLineSeries = await _dataLoader.LoadSeriesFromDB(source, _fileConfiguration);

                // Values are turned from radians into degrees and wrapped. For example, 3π/2 gives
                // 270, which becomes -90, while π gives 180 and stays.
                if (source.FieldName == "Azimuth" || source.FieldName == "Elevation")
                {
                    // A std-dev band turns both its edges.
                    foreach (var points in newLineSeries.SelectMany(ls => ls is AreaSeries band ? new[] { band.Points, band.Points2 } : new[] { ls.Points }))
                    {
                        var newPoints = new List<DataPoint>();
                        for (int i = 0; i < points.Count; i++)
                        {
                            var newValue = points[i].Y * 180 / Math.PI;
                            if (newValue > 180)
                                newValue -= 360;
                            newPoints.Add(new DataPoint(points[i].X, newValue));
                        }
                        // The existing point list is refilled rather than replaced, so the series
                        // object keeps its own list.
                        points.Clear();
                        points.AddRange(newPoints);
                    }
                    
                }

                if (isMultiSource)
                {
                    // A std-dev band keeps its own colour.
                    foreach (var series in newLineSeries.Where(ls => !(ls is AreaSeries)))
                    {
                        // This transparent placeholder is overwritten in both branches.
                        Color color = Color.FromArgb(0, 0, 0, 0);
                        // Series with the same title share one colour, even when they come from
                        // different sources.
                        if (!_graphTypeColorDict.ContainsKey(series.Title))
                        {
                            color = Palette.Colors[_colorIndex++ % Palette.Colors.Length];
                            _graphTypeColorDict.Add(series.Title, color);
                        }
                        else
                        {
                            color = _graphTypeColorDict.First(t => t.Key.Equals(series.Title)).Value;
                        }
                        // Alpha is always set to 255, so palette transparency is dropped.
                        series.Color = OxyColor.FromArgb(255, color.R, color.G, color.B);
                    }
                }

                // One loaded series can become a line plus its trend, or nothing at all for a band
                // while a subtraction is on.
                allSeries.AddRange(newLineSeries.SelectMany(TransformSeries));
            }

            return allSeries;
        }

        private void UpdatePlotModel(List<LineSeries> lineSeries)
        {
            // Copying the list first keeps the annotations. Clearing the old model releases them
            // before they are added to the new one.
            var oldAnnotations = PlotModel == null ? null : new List<Annotation>(PlotModel.Annotations);
            PlotModel?.Annotations.Clear();

            // A new model is assigned instead of editing the old one. The Reactive property raises
            // a change, so the view picks up the new model.
            PlotModel = new PlotModel()
            {
                PlotMargins = new OxyThickness(75.0, 0.0, 0.0, 30.0),
                IsLegendVisible = false
            };

            PlotModel.Axes.Add(CreateXAxis());
            // The Y limits come from the final series, so they already reflect any subtraction or
            // degree conversion.
            PlotModel.Axes.Add(CreateYAxis(lineSeries, _graphConfiguration.Unit));
            PlotModel.Series.AddRange(lineSeries);

            if (oldAnnotations != null)
                foreach (var annotation in oldAnnotations)
                {
                    PlotModel.Annotations.Add(annotation);
                }

            PlotModel.InvalidatePlot(true);

            // Series tagged "Trend" are derived lines and std-dev bands belong to a line, so both
            // are left out of the statistics. Average, deviation and slope are set only when
            // exactly one real series remains; otherwise they are cleared to null.
            var originalSeries = lineSeries.Where(ls => ls.Tag as string != "Trend" && !(ls is AreaSeries)).ToList();
            if (originalSeries.Count == 1)
            {
                var originalLineSeries = originalSeries[0];
                AverageValue = originalLineSeries.GetAverageY();
                // The deviation is taken around the average computed on the line above.
                DeviationValue = originalLineSeries.GetStandardDeviationY(AverageValue.Value);
                TrendSlopeValue = originalLineSeries.GetSlopeAndIntercept().slope;
            }
            else
            {
                AverageValue = null;
                DeviationValue = null;
                TrendSlopeValue = null;
            }

            // Trend lines carry a string tag rather than a PlotSeriesTag, so the cast yields null
            // and they drop out here.
            OmitsPoints = lineSeries.Select(ls => ls.Tag as PlotSeriesTag)
                .Where(tag => tag != null)
                .Any(tag => tag.Sampling.SamplingStep > 1);
        }

        private LinearAxis CreateXAxis()
        {
            // The visible range is the shared selection, the pan and zoom limits are the file's
            // full range, and an extra dashed gridline marks the selection's centre.
            var xAxis = new LinearAxis
            {
                Position = AxisPosition.Bottom,
                Title = "TimeTag",
                Unit = "s",
                TickStyle = TickStyle.Inside,
                MajorGridlineStyle = LineStyle.Solid,
                MinorGridlineStyle = LineStyle.Dot,
                ExtraGridlineStyle = LineStyle.LongDash,
                ExtraGridlineColor = OxyColors.Black,
                ExtraGridlines = new double[] { _fileConfiguration.SelectedTimeTagRange.Center },
                Minimum = _fileConfiguration.SelectedTimeTagRange.Min,
                Maximum = _fileConfiguration.SelectedTimeTagRange.Max,
                AbsoluteMinimum = _fileConfiguration.TimeTagRange.Min,
                AbsoluteMaximum = _fileConfiguration.TimeTagRange.Max
            };
            
            // This ensures the maximum lies above the minimum. For example, a full range of 10 to
            // 7.5 needs three steps: 8.5, 9.5 and 10.5.
            while(xAxis.AbsoluteMinimum >= xAxis.AbsoluteMaximum)
            {
                xAxis.AbsoluteMaximum += 1;
            }

            // Writes the axis view back to the shared range, clamped to the full range. Every
            // GraphVM on the same FileConfiguration sees the change and reloads.
            xAxis.AxisChanged += (sender, args) =>
            {
                _fileConfiguration.SelectedTimeTagRange = new TimeTagRange(
                    Math.Max(xAxis.ActualMinimum, xAxis.AbsoluteMinimum),
                    Math.Min(xAxis.ActualMaximum, xAxis.AbsoluteMaximum));
            };
            
            return xAxis;
        }

        private static LinearAxis CreateYAxis(IReadOnlyCollection<LineSeries> lineSeries, string unit)
        {
            // Bands add both of their edges. With no points, DefaultIfEmpty(0) makes min and max
            // 0, so the padding becomes 1.5 and the limits run from -1.5 to 1.5.
            var allValues = lineSeries
                .SelectMany(ls => ls is AreaSeries ars ? ars.Points.Concat(ars.Points2) : ls.Points)
                .Select(p => p.Y)
                .DefaultIfEmpty(0)
                .ToList();
            
            var min = allValues.Min();
            var max = allValues.Max();
            // Adds 10% of the span on each side. For example, values from 2 to 12 give a padding
            // of 1 and limits from 1 to 13.
            var padding = (max - min) * 0.10;
            
            //If both are the same value, there is no padding. Set the padding to a default value.
            if (min.Equals(max))
                padding = 1.5;
            
            var yAxis = new LinearAxis
            {
                Position = AxisPosition.Left,
                TickStyle = TickStyle.Outside,
                MajorGridlineStyle = LineStyle.Solid,
                MinorGridlineStyle = LineStyle.Dot,
                IsZoomEnabled = true,
                AbsoluteMinimum = min - padding,
                AbsoluteMaximum = max + padding,
                Unit = unit
            };
            
            while(yAxis.AbsoluteMinimum >= yAxis.AbsoluteMaximum)
            {
                yAxis.AbsoluteMaximum += 1;
            }

            return yAxis;
        }

        private IEnumerable<LineSeries> TransformSeries(LineSeries original)
        {
            // A std-dev band goes through as it is, gets no trend line, and is left out when a
            // subtraction is on, since it would no longer enclose the shifted line.
            if (original is AreaSeries)
                return _graphConfiguration.SubtractAverage || _graphConfiguration.SubtractTrend ? new LineSeries[0] : new[] { original };

            var result = new List<LineSeries>();

            // The average is subtracted before the trend when both options are on.
            LineSeries first = original;
            if (_graphConfiguration.SubtractAverage)
                first = first.SubtractAverage();
            if (_graphConfiguration.SubtractTrend)
                first = first.SubtractTrend();

            result.Add(first);

            if (_graphConfiguration.ShowTrend)
            {
                // The trend is fitted to the already transformed line, so with SubtractTrend on it
                // is the trend of the detrended data.
                var trend = first.CreateTrendFromSeries();
                trend.LineStyle = LineStyle.Dash;
                // The trend line uses the same colour as its line at half opacity.
                trend.Color = OxyColor.FromAColor(128, first.Color);
                trend.Tag = "Trend";
                result.Add(trend);
            }

            return result;
        }

        /// <summary>
        /// At most one hover line exists at a time. A negative timestamp only removes it and adds
        /// nothing.
        /// </summary>
        private void ShowLineAtTimestamp(double timestamp)
        {
            if (PlotModel == null) return;
            var oldLines = PlotModel.Annotations.Where(t => t.Tag.Equals("showcaseLine"));
            // The old line is removed only when exactly one tagged line is found.
            if (PlotModel.Annotations != null && oldLines.Count() == 1)
                PlotModel.Annotations.Remove(oldLines.Single());

            if (timestamp >= 0)
            {
                PlotModel.Annotations.Add(new LineAnnotation
                {
                    StrokeThickness = 3,
                    Color = OxyColors.Green,
                    Type = LineAnnotationType.Vertical,
                    X = timestamp,
                    Tag = "showcaseLine"
                });
            }
            PlotModel.InvalidatePlot(true);
        }

        /// <summary>
        /// Each call adds another dotted line in the selected drawing colour, alpha included.
        /// UpdatePlotModel carries these lines over to every new model.
        /// </summary>
        private void ShowPersistendLineAtTimestamp(double timetag)
        {
            if (PlotModel == null) return;

            if (timetag >= 0)
            {
                Color color = _fileConfiguration.SelectedDrawingColor;
                var oxyColor = OxyColor.FromArgb(color.A, color.R, color.G, color.B);
                var line = new LineAnnotation
                {
                    StrokeThickness = 3,
                    Color = oxyColor,
                    LineStyle = LineStyle.Dot,
                    Type = LineAnnotationType.Vertical,
                    X = timetag,
                    Tag = "persistentShowcaseLine"
                };
                PlotModel.Annotations.Add(line);
            }
            PlotModel.InvalidatePlot(true);
        }

        /// <summary>
        /// Zooms the time range around the pointer by changing the shared selection. The axes are
        /// not touched directly; the reload rebuilds them, and the Y axis stays unchanged.
        /// </summary>
        public void HandleZoom(OxyMouseWheelEventArgs args)
        {
            Axis xAxis, yAxis;

            PlotModel.GetAxesFromPoint(args.Position, out xAxis, out yAxis);

            // The pointer is outside the plot axes, so nothing happens.
            if (xAxis == null || yAxis == null) return;

            // Converts the screen position into data coordinates; only X is used.
            var point = xAxis.InverseTransform(args.Position.X, args.Position.Y, yAxis);

            // A wheel delta of 120 gives a factor of 0.88, which zooms in, and -120 gives 1.12,
            // which zooms out.
            var factor = 1 - args.Delta * 0.001;

            var selectedTimeTagRange = _fileConfiguration.SelectedTimeTagRange;
            var xMinDistance = point.X - selectedTimeTagRange.Min;
            var xMaxDistance = selectedTimeTagRange.Max - point.X;

            xMinDistance *= factor;
            xMaxDistance *= factor;

            var absoluteRange = _fileConfiguration.TimeTagRange;
            // For example, a range of 0 to 100 with the pointer at 40 and a factor of 0.88 gives
            // 4.8 to 92.8. Both ends are clamped to the file's full range.
            var newMin = Math.Max(point.X - xMinDistance, absoluteRange.Min);
            var newMax = Math.Min(point.X + xMaxDistance, absoluteRange.Max);

            _fileConfiguration.SelectedTimeTagRange = new TimeTagRange(newMin, newMax);
        }
    }
}
