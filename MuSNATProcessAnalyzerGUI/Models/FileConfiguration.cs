/*
 * Keeps the state for one loaded database file, built from the values FileLoader reads. The full
 * time-tag ranges and counts are fixed, while the selections, tick lists and channel lists are
 * reactive properties that start from those values. The constructor colors the channels once and
 * then again whenever any channel item reports a change. GetSelectedTimeTagSampling turns the
 * current selection into a sampling step. Graphs starts empty and grows through AddGraph.
 */
using DynamicData;
using MuSNATProcessAnalyzerGUI.Configuration;
using MuSNATProcessAnalyzerGUI.Helper;
using MuSNATProcessAnalyzerGUI.Services;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using ReactiveUI.Legacy;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Reactive.Threading.Tasks;
using System.Windows.Media;

namespace MuSNATProcessAnalyzerGUI.Models
{
    public class FileConfiguration : ReactiveObject
    {
        /// <summary>
        /// Gray has two jobs: it marks a hidden channel, and for a visible channel it means "no
        /// color yet". So a visible channel can never keep gray as its chosen color.
        /// </summary>
        private static readonly Color NotVisibleColor = Colors.Gray;

        public string FilePath { get; }

        [Reactive]
        public List<int> Streams { get; set; }

        public IReactiveList<SatelliteChannelConfiguration> Channels { get; }

        [Reactive]
        public List<SatelliteChannelConfiguration> AcquisitionPlotChannels { get; set; }

        [Reactive]
        public List<SatelliteChannelConfiguration> MultiCorrPlotChannels { get; set; }

        [Reactive]
        public SourceList<GraphConfiguration> Graphs { get; set; }

        public TimeTagRange TimeTagRange { get; }

        [Reactive]
        public TimeTagRange SelectedTimeTagRange { get; set; }

        public TimeTagRange SpectrumTimeTagRange { get; }

        [Reactive]
        public TimeTagRange SelectedSpectrumTimeTagRange { get; set; }

        [Reactive]
        public double SelectedAcquisitionTimeTag { get; set; }

        [Reactive]
        public DoubleCollection AcquisitionTimeTagTicks { get; set; }

        [Reactive]
        public double SelectedMultiCorrTimeTag { get; set; }

        [Reactive]
        public DoubleCollection MultiCorrTimeTagTicks { get; set; }

        [Reactive]
        public double SelectTimeStampCoord { get; set; }

        [Reactive]
        public double SelectedTimetagCoord { get; set; }

        [Reactive]
        public Color SelectedDrawingColor { get; set; }

        public T0 T0 { get; }

        public int NumTimeTags { get; }

        public IList<float> VideoFrameTimeTags { get; }

        /// <summary>
        /// Created here, but nothing in this class emits on it, so subscribers only hear from
        /// callers outside.
        /// </summary>
        public Subject<Unit> ForceRefresh { get; }

        public FileConfiguration(string filePath, IReactiveList<SatelliteChannelConfiguration> channels,
            TimeTagRange timeTagRange, TimeTagRange spectrumTimeTagRange, T0 t0, int numTimeTags, IList<float> videoFrameTimeTags,
            DoubleCollection acquisitionTimeTagTicks, DoubleCollection multiCorrTimeTagTicks,
            List<SatelliteChannelConfiguration> acquisitionPlotChannels,
            List<SatelliteChannelConfiguration> multiCorrPlotChannels, List<int> streams)
        {
            FilePath = filePath;
            Channels = channels;
            // The selections start out covering the full ranges, so the first sampling ratio
            // equals NumTimeTags.
            SelectedTimeTagRange = TimeTagRange = timeTagRange;
            SelectedSpectrumTimeTagRange = SpectrumTimeTagRange = spectrumTimeTagRange;
            T0 = t0;
            NumTimeTags = numTimeTags;
            VideoFrameTimeTags = videoFrameTimeTags;
            ForceRefresh = new Subject<Unit>();
            AcquisitionTimeTagTicks = acquisitionTimeTagTicks;
            MultiCorrTimeTagTicks = multiCorrTimeTagTicks;
            AcquisitionPlotChannels = acquisitionPlotChannels;
            MultiCorrPlotChannels = multiCorrPlotChannels;
            Streams = streams;
            // Runs once before the subscription so the initial channels get colors; the
            // subscription then repeats it on every channel item change.
            AssignColors();
            Channels.ItemChanged.Subscribe(_ => AssignColors());
            Graphs = new SourceList<GraphConfiguration>();
            SelectTimeStampCoord = -1.0;
            SelectedTimetagCoord = -1.0;
            SelectedDrawingColor = Colors.Transparent;
        }

        /// <summary>
        /// Estimates how many time tags fall in the selection, assuming they are spread evenly over
        /// the full range. The step stays 0 while that estimate is within maxDataPoints. For
        /// example, with a full width of 1000, 20000 tags and a selection of width 200, the ratio
        /// is 4000 and the step is 8.
        /// </summary>
        public DataLoader.XYSampling GetSelectedTimeTagSampling(int maxDataPoints = 500)
        {
            DataLoader.XYSampling ret = new DataLoader.XYSampling
            {
                xMin = SelectedTimeTagRange.Min,
                xMax = SelectedTimeTagRange.Max,
                SamplingStep = 0
            };
            double ratio = SelectedTimeTagRange.Width / TimeTagRange.Width * NumTimeTags;
            if (ratio > maxDataPoints)
            {
                // Math.Round uses banker's rounding by default, so a ratio of 1250 against 500
                // gives 2.5, which becomes 2, not 3.
                ret.SamplingStep = (int)Math.Round(ratio / maxDataPoints);
            }
            return ret;
        }

        /// <summary>
        /// Works in two passes, with change notifications suppressed on Channels. The first pass
        /// grays hidden channels and records the colors visible channels already hold. The second
        /// pass gives each visible gray channel the first palette color not yet recorded. Once the
        /// palette runs out, FirstOrDefault returns default(Color).
        /// </summary>
        private void AssignColors()
        {
            HashSet<Color> usedColors = new HashSet<Color>();
            using (Channels.SuppressChangeNotifications())
            {
                foreach (SatelliteChannelConfiguration ch in Channels)
                {
                    if (!ch.IsVisible)
                    {
                        // Hiding a channel throws away its color, so when it is shown again it
                        // takes the first unused palette color and not necessarily its old one.
                        ch.Color = NotVisibleColor;
                    }
                    if (ch.IsVisible && ch.Color != NotVisibleColor)
                    {
                        usedColors.Add(ch.Color);
                    }
                }
                // Every color already held is recorded before new ones are handed out, so a new
                // color cannot clash with a channel later in the list.
                foreach (SatelliteChannelConfiguration ch in Channels)
                {
                    if (ch.IsVisible && ch.Color == NotVisibleColor)
                    {
                        ch.Color = Palette.Colors.FirstOrDefault((Color color) => !usedColors.Contains(color));
                        // Recording each new color at once stops two channels colored in the same
                        // pass from getting the same palette entry.
                        usedColors.Add(ch.Color);
                    }
                }
            }
        }

        /// <summary>
        /// The new graph starts with no y sources and all three switches false.
        /// </summary>
        public void AddGraph()
        {
            Graphs.Add(new GraphConfiguration());
        }
    }
}
