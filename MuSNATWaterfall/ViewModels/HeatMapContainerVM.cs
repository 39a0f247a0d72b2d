/*
 * Turns spectrum samples or per-stream analyzer reports into OxyPlot plot models and exposes the
 * current one through StreamGraphModel, raising PropertyChanged each time it is replaced so a
 * bound view redraws. A caller picks a chart by calling one of the Load methods, which store the
 * incoming list in a field and then rebuild the model from that field, so the field must be set
 * before the drawing method runs. Each drawing method returns an axes-only placeholder model when
 * its list is empty. The waterfall path reshapes the flat sample list into a time-by-frequency
 * matrix for a heat map, while the other paths draw line series.
 */
using OxyPlot;
using OxyPlot.Axes;
using OxyPlot.Series;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using MuSNAT.DataModel.Models;


namespace MuSNATWaterfall.ViewModels
{
    /// <summary>
    /// Holds one plot model at a time; every Load call discards the previous model and builds a new
    /// one.
    /// </summary>
    public class HeatMapContainerVM
    : INotifyPropertyChanged
    {
        /// <summary>
        /// Analyzer reports last passed to LoadStream, read by DrawSpectrumStreamsInfo; the
        /// caller's list is stored by reference.
        /// </summary>
        private List<SingleSpectrumAnalyzerReport> _filteredStreams;
        /// <summary>
        /// Spectrum samples last passed to either spectrum Load method, shared by the waterfall and
        /// XY drawing paths.
        /// </summary>
        private List<SingleSpectrum> _filteredSpectrumData;

        private PlotModel streamGraphModel;

        public PlotModel StreamGraphModel
        {
            get { return streamGraphModel; }
            // The model is swapped whole rather than edited in place, and the notification tells
            // the view to rebind to the new instance.
            set
            {
                streamGraphModel = value;
                this.OnPropertyChanged("StreamGraphModel");
            }
        }


        public HeatMapContainerVM()
        {
            // Starts with an empty stream-analysis model so the view shows axes before any data
            // arrives; the lists are then set empty so the Count checks in the drawing methods see
            // zero rather than null.
            this.StreamGraphModel=this.DrawDefaultSpectrumStreamsInfo();

            this._filteredSpectrumData = new List<SingleSpectrum>();
            this._filteredStreams = new List<SingleSpectrumAnalyzerReport>();
        }

        public void LoadSpectrumData(List<SingleSpectrum> spData)
        {
            // Assigned before drawing because DrawSpectrumWaterfallPlot reads the field, not the
            // argument.
            this._filteredSpectrumData = spData;
            this.StreamGraphModel = this.DrawSpectrumWaterfallPlot();
        }
        public void LoadSpectrumDataXYPlot(List<SingleSpectrum> spData)
        {
            this._filteredSpectrumData = spData;
            this.StreamGraphModel = this.DrawLinearXYPlot();
        }

        public void LoadStream(List<SingleSpectrumAnalyzerReport> spData,string selectedType)
        {
            _filteredStreams = spData;
            // Bias, RMS and StdDiv all go to the same drawing method. Waterfall or any other
            // string leaves StreamGraphModel unchanged, although _filteredStreams has already been
            // replaced.
            switch(selectedType)
            {
                case "Bias":
                    StreamGraphModel = DrawSpectrumStreamsInfo(selectedType);
                    break;
                case "RMS":
                    StreamGraphModel = DrawSpectrumStreamsInfo(selectedType);
                    break;
                case "StdDiv":
                    StreamGraphModel = DrawSpectrumStreamsInfo(selectedType);
                    break;
                case "Waterfall":
                    break;
            }
        }

        private PlotModel DrawSpectrumWaterfallPlot()
        {
            // The non-empty check also protects matricize, which would divide by zero distinct
            // time tags on an empty list.
            if(_filteredSpectrumData.Count>0)
            {
                PlotModel plotModel = new PlotModel { Title = "Waterfallplot of the stream" };

                // The heat map's extent spans the earliest to latest time tag on X and the lowest
                // to highest frequency on Y, so the matrix cells are spread evenly across those
                // ranges.
                var x0 = _filteredSpectrumData.Min(p => p.TimeTag.Value);
                var x1 = _filteredSpectrumData.Max(p => p.TimeTag.Value);

                var y0 = _filteredSpectrumData.Min(p => p.Freq.Value);
                var y1 = _filteredSpectrumData.Max(p => p.Freq.Value);
                LinearAxis x = new LinearAxis { MajorGridlineStyle = LineStyle.Solid, MinorGridlineStyle = LineStyle.Dot, Position = AxisPosition.Bottom, Title = "Timetag [s]" };
                plotModel.Axes.Add(x);
                LinearAxis y = new LinearAxis { MajorGridlineStyle = LineStyle.Solid, MinorGridlineStyle = LineStyle.Dot, Title = "Frequency [MHz]" };
                plotModel.Axes.Add(y);
                // Maps PSD values onto a 100-step Jet palette; values above or below the axis
                // range are drawn gray or black.
                LinearColorAxis colorAxis = new LinearColorAxis
                {
                    Position = AxisPosition.Right,
                    Palette = OxyPalettes.Jet(100),
                    HighColor = OxyColors.Gray,
                    LowColor = OxyColors.Black
                };
                plotModel.Axes.Add(colorAxis);
                // OxyPlot reads Data[i, j] with i along X and j along Y, which matches matricize
                // putting time in the first index and frequency bin in the second.
                var hm = new HeatMapSeries
                {
                    X0 = x0,
                    X1 = x1,
                    Y0 = y0,
                    Y1 = y1,
                    Interpolate = true,
                    RenderMethod = HeatMapRenderMethod.Bitmap,

                    Data = matricize()
                };
                plotModel.Series.Add(hm);
                return plotModel;
            }
                // An empty sample list gives the same titled axes with no series.
                return this.DrawDefaultLinearSpectrumHeatMap();
        }


        /// <summary>
        /// Assumes samples are ordered by time tag, then by frequency, with the same number of
        /// frequency bins for every time tag. For example, 12 samples with 3 distinct time tags
        /// give 4 bins per time tag; sample 7 maps to row 1, column 3.
        /// </summary>
        private double[,] matricize()
        {

            int noTime = _filteredSpectrumData.Select(t => t.TimeTag.Value).Distinct().ToList().Count;
            // Integer division: if Count is not a multiple of noTime, the extra samples at the end
            // of the list are left out.
            int noSpectrum = _filteredSpectrumData.Count / noTime;
            double[,] returnMatrix = new double[noTime, noSpectrum];


            for (int j = 0; j < noSpectrum; j++)
            {
                for (int i = 0; i < noTime; i++)
                {
                    // Row-major position of time i, bin j in the flat list, e.g. i = 2, j = 1 with
                    // 4 bins gives index 9.
                    int idx = i * noSpectrum + j;
                    returnMatrix[i, j] = _filteredSpectrumData[idx].PSD.Value;
                }
            }

            return returnMatrix;
        }
        /// <summary>
        /// Builds a line chart of one report statistic against TimeTag; the three cases differ only
        /// in the value read, the series title and the color. An empty list or an unrecognized
        /// drawType returns the untitled default model.
        /// </summary>
        private PlotModel DrawSpectrumStreamsInfo(string drawType)
        {
            if(_filteredStreams.Count>0)
            { 
                switch (drawType)
                {
                    case "Bias":
                        {
                            PlotModel plotModel = new PlotModel { Title = "Stream analysis " + drawType };

                            LinearAxis x = new LinearAxis { MajorGridlineStyle = LineStyle.Solid, MinorGridlineStyle = LineStyle.Dot, Position = AxisPosition.Bottom, Title = "TimeTag" };
                            plotModel.Axes.Add(x);
                            LinearAxis y = new LinearAxis { MajorGridlineStyle = LineStyle.Solid, MinorGridlineStyle = LineStyle.Dot };
                            plotModel.Axes.Add(y);
                            // The canonical spline smooths the curve between reports, so the line
                            // can overshoot between measured points.
                            LineSeries ls = new LineSeries { Title = "Bias", InterpolationAlgorithm = InterpolationAlgorithms.CanonicalSpline, Color = OxyColors.Blue };

                            foreach (var point in _filteredStreams)
                            {
                                ls.Points.Add(new DataPoint(point.TimeTag, point.Bias.Value));
                            }

                            plotModel.Series.Add(ls);

                            // The legend shows the single series title in the top-right corner.
                            plotModel.IsLegendVisible = true;
                            plotModel.LegendTitle = "Axis Legend";
                            plotModel.LegendPosition = LegendPosition.RightTop;
                            return plotModel;
                        }

                    case "RMS":
                        {
                            PlotModel plotModel = new PlotModel { Title = "Stream analysis " + drawType };

                            LinearAxis x = new LinearAxis { MajorGridlineStyle = LineStyle.Solid, MinorGridlineStyle = LineStyle.Dot, Position = AxisPosition.Bottom, Title = "TimeTag" };
                            plotModel.Axes.Add(x);
                            LinearAxis y = new LinearAxis { MajorGridlineStyle = LineStyle.Solid, MinorGridlineStyle = LineStyle.Dot };
                            plotModel.Axes.Add(y);
                            LineSeries rms = new LineSeries { Title = "RMS", InterpolationAlgorithm = InterpolationAlgorithms.CanonicalSpline, Color = OxyColors.Green };

                            foreach (var point in _filteredStreams)
                            {
                                rms.Points.Add(new DataPoint(point.TimeTag, point.RootMeanSquare.Value));
                            }
                            plotModel.Series.Add(rms);

                            plotModel.IsLegendVisible = true;
                            plotModel.LegendTitle = "Axis Legend";
                            plotModel.LegendPosition = LegendPosition.RightTop;
                            return plotModel;
                        }
                    case "StdDiv":
                        {
                            PlotModel plotModel = new PlotModel { Title = "Stream analysis " + drawType };

                            LinearAxis x = new LinearAxis { MajorGridlineStyle = LineStyle.Solid, MinorGridlineStyle = LineStyle.Dot, Position = AxisPosition.Bottom, Title = "TimeTag" };
                            plotModel.Axes.Add(x);
                            LinearAxis y = new LinearAxis { MajorGridlineStyle = LineStyle.Solid, MinorGridlineStyle = LineStyle.Dot };
                            plotModel.Axes.Add(y);
                            LineSeries std = new LineSeries { Title = "Std.Div.", InterpolationAlgorithm = InterpolationAlgorithms.CanonicalSpline, Color = OxyColors.Purple };

                            var redLine = new LineSeries() { Color = OxyColors.Transparent, MarkerFill = OxyColors.Red, MarkerType = MarkerType.Circle };
                            foreach (var point in _filteredStreams)
                            {
                                std.Points.Add(new DataPoint(point.TimeTag, point.StdDiv.Value));
                            }

                            plotModel.Series.Add(std);
                            plotModel.Series.Add(redLine);

                            plotModel.IsLegendVisible = true;
                            plotModel.LegendTitle = "Axis Legend";
                            plotModel.LegendPosition = LegendPosition.RightTop;
                            return plotModel;
                        }
                }
                return this.DrawDefaultSpectrumStreamsInfo();
            }
                return this.DrawDefaultSpectrumStreamsInfo();
        }
        /// <summary>
        /// Placeholder for the waterfall view: same title and axis labels as the filled plot, but
        /// no series or color axis.
        /// </summary>
        private PlotModel DrawDefaultLinearSpectrumHeatMap()
        {
            PlotModel plotModel = new PlotModel { Title = "Waterfallplot of the stream" };

            LinearAxis x = new LinearAxis { MajorGridlineStyle = LineStyle.Solid, MinorGridlineStyle = LineStyle.Dot, Position = AxisPosition.Bottom, Title = "Timetag [s]" };
            plotModel.Axes.Add(x);
            LinearAxis y = new LinearAxis { MajorGridlineStyle = LineStyle.Solid, MinorGridlineStyle = LineStyle.Dot, Title = "Frequency [MHz]" };
            plotModel.Axes.Add(y);
            return plotModel;
        }
        /// <summary>
        /// Placeholder used at construction and for empty or unknown stream requests; its axes
        /// carry no titles.
        /// </summary>
        private PlotModel DrawDefaultSpectrumStreamsInfo()
        {
            PlotModel plotModel = new PlotModel { Title = "Stream analysis" };

            LinearAxis x = new LinearAxis { MajorGridlineStyle = LineStyle.Solid, MinorGridlineStyle = LineStyle.Dot, Position = AxisPosition.Bottom};
            plotModel.Axes.Add(x);
            LinearAxis y = new LinearAxis { MajorGridlineStyle = LineStyle.Solid, MinorGridlineStyle = LineStyle.Dot };
            plotModel.Axes.Add(y);

            return plotModel;
        }
        /// <summary>
        /// Placeholder for the spectrum XY view with frequency and PSD axis labels only.
        /// </summary>
        private PlotModel DrawDefaultLinearXYPlot()
        {
            PlotModel plotModel = new PlotModel { Title = "Spectrum Plot for Streams" };

            LinearAxis x = new LinearAxis { MajorGridlineStyle = LineStyle.Solid, MinorGridlineStyle = LineStyle.Dot, Position = AxisPosition.Bottom, Title = "Frequency [MHz]" };
            plotModel.Axes.Add(x);
            LinearAxis y = new LinearAxis { MajorGridlineStyle = LineStyle.Solid, MinorGridlineStyle = LineStyle.Dot, Title = "PSD [dB/Hz]" };
            plotModel.Axes.Add(y);

            return plotModel;
        }

        /// <summary>
        /// Plots PSD against frequency for the stored samples. The title and series label use only
        /// the first sample's StreamNum, so the list is treated as one stream.
        /// </summary>
        private PlotModel DrawLinearXYPlot()
        {
            if (_filteredSpectrumData.Count > 0)
            {
                PlotModel plotModel = new PlotModel { Title = "Spectrum Plot for Stream #" + _filteredSpectrumData[0].StreamNum };

                LinearAxis x = new LinearAxis { MajorGridlineStyle = LineStyle.Solid, MinorGridlineStyle = LineStyle.Dot, Position = AxisPosition.Bottom, Title = "Frequency [MHz]" };
                plotModel.Axes.Add(x);
                LinearAxis y = new LinearAxis { MajorGridlineStyle = LineStyle.Solid, MinorGridlineStyle = LineStyle.Dot, Title = "PSD [dB/Hz]" }; ;
                plotModel.Axes.Add(y);
                LineSeries ls = new LineSeries { InterpolationAlgorithm = InterpolationAlgorithms.CanonicalSpline, Color = OxyColors.Blue, Title = "Stream #" + _filteredSpectrumData[0].StreamNum };

                // Points are joined in list order, so the curve follows the list order rather than
                // sorting by frequency.
                foreach (var point in _filteredSpectrumData)
                    ls.Points.Add(new DataPoint(point.Freq.Value, point.PSD.Value));

                plotModel.Series.Add(ls);

                return plotModel;
            }
            else
                return this.DrawDefaultLinearXYPlot();
        }
        public event PropertyChangedEventHandler PropertyChanged;


        /// <summary>
        /// CallerMemberName supplies the caller's name when no argument is given; the
        /// StreamGraphModel setter passes its name explicitly. With no subscribers the event is
        /// null and nothing is raised.
        /// </summary>
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
