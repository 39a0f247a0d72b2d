/*
 * Translates between normalized slider values and the time-tag ranges and time tags stored on the
 * current FileConfiguration, in both directions. Slider changes compute a range in seconds, update
 * the display texts and write the range to the file. Range changes on the file are mapped back to
 * slider positions inside DelayChangeNotifications blocks. A width slider holds the square root of
 * the fraction of the full range, and a center slider holds the fraction across it. A new file
 * resets the ticks, the limits and all sliders.
 */
using System;
using System.Windows.Media;
using System.Reactive.Linq;
using System.Linq;

using ReactiveUI;
using ReactiveUI.Fody.Helpers;

using MuSNATProcessAnalyzerGUI.Models;

namespace MuSNATProcessAnalyzerGUI.ViewModels
{
    public class TimeSelectorVM : ReactiveObject
    {

        /// <summary>
        /// File whose ranges the sliders map to; while it is null every handler returns at once.
        /// </summary>
        FileConfiguration _currentFile = null;

        public TimeSelectorVM(AppConfiguration config)
        {
            // WhenAnyValue emits the current value on subscribing, so OnFileChanged runs here
            // before the later subscriptions emit their first values.
            config.WhenAnyValue(x => x.CurrentFile).Subscribe(OnFileChanged);

            // Window Time Tag Range
            this.WhenAnyValue(x => x.WindowWidthSliderValue, x => x.WindowCenterSliderValue).Subscribe(_ => OnWindowChanged());
            // The chained path emits when either CurrentFile or its SelectedTimeTagRange changes.
            config.WhenAnyValue(x => x.CurrentFile.SelectedTimeTagRange).Subscribe(OnSelectedTimeTagRangeChanged);

            // Spectrum Time Tag Range
            this.WhenAnyValue(x => x.SpectrumWidthSliderValue, x => x.SpectrumCenterSliderValue).Subscribe(tuple => OnSpectrumWindowChanged(tuple.Item1, tuple.Item2));
            config.WhenAnyValue(x => x.CurrentFile.SelectedSpectrumTimeTagRange).Subscribe(OnSelectedSpectrumTimeTagRangeChanged);

            // Vertical Lines
            this.WhenAnyValue(x => x.AcquisitionTimeSliderValue).Subscribe(value => OnAcquisitionTimeSliderValueChanged(value));
            this.WhenAnyValue(x => x.MultiCorrTimeSliderValue).Subscribe(value => OnMultiCorrTimeSliderValueChanged(value));
        }

        void OnFileChanged(FileConfiguration file)
        {
            _currentFile = file;
            if (_currentFile == null)
                return;

            this.TimeText = "Start of measurement:" +
                    $"\nGps Week: {file.T0.GpsWeek:N}" +
                    $"\nGps Sec: {file.T0.GpsSec:N}";

            this.AcquisitionTicks = file.AcquisitionTimeTagTicks;
            // LINQ Min and Max throw on an empty sequence, so with no ticks the limits and text
            // keep their previous values.
            if (AcquisitionTicks.Count > 0)
            {
                this.AcquisitonText = $"{AcquisitionTicks.Min():N}s";
                // Also resets the file's selected acquisition tag to the first tick.
                this.AcquisitionMin = _currentFile.SelectedAcquisitionTimeTag = this.AcquisitionTicks.Min();
                this.AcquisitionMax = this.AcquisitionTicks.Max();
            }

            this.MultiCorrTicks = file.MultiCorrTimeTagTicks;
            if (MultiCorrTicks.Count > 0)
            {
                this.MultiCorrText = $"{MultiCorrTicks.Min():N}s";
                this.MultiCorrMin = _currentFile.SelectedMultiCorrTimeTag = this.MultiCorrTicks.Min();
                this.MultiCorrMax = this.MultiCorrTicks.Max();
            }

            // Change notifications are held back until the block ends, so the reset arrives as one
            // batch; afterwards width 1 and center 0.5 select the whole range.
            using (this.DelayChangeNotifications())
            {
                this.WindowWidthSliderValue = 1;
                this.SpectrumWidthSliderValue = 1;
                this.WindowCenterSliderValue = 0.5;
                this.SpectrumCenterSliderValue = 0.5;

                this.AcquisitionTimeSliderValue = this.AcquisitionMin;
                this.MultiCorrTimeSliderValue = this.MultiCorrMin;
            }
        }

        void OnWindowChanged()
        {
            if (_currentFile == null)
                return;

            TimeTagRange maxRange = _currentFile.TimeTagRange;
            double w = maxRange.Width;

            // Raising the slider itself re-fires this subscription; the minimum 1e-4 squared gives
            // a width of 1e-8 of the full range, never zero.
            if (WindowWidthSliderValue < 1e-4)
                WindowWidthSliderValue = 1e-4;

            // Squaring the slider gives finer control at small widths: with a full width of 100 s
            // and min 0, width 0.5 gives 25 s and center 0.5 gives 50 s.
            double winwidth = WindowWidthSliderValue * WindowWidthSliderValue * w;
            double wincenter = WindowCenterSliderValue * w + maxRange.Min;

            WindowWidthText = $"{winwidth:N}s";
            WindowCenterText = $"{wincenter:N}s";

            _currentFile.SelectedTimeTagRange = TimeTagRange.CenterWidth(wincenter, winwidth);
        }

        /// <summary>
        /// Parameters arrive as tuple Item1 (width) and Item2 (center), the order used in the
        /// constructor.
        /// </summary>
        void OnSpectrumWindowChanged(double width, double center)
        {
            if (_currentFile == null)
                return;
            
            // Unlike OnWindowChanged, only the local copy is clamped; the slider property keeps
            // its value.
            if (width < 1e-4)
                width = 1e-4; // do not allow null windows

            double fullWidth = _currentFile.SpectrumTimeTagRange.Width;

            double specWidthSecs = fullWidth * width * width;
            double specCenterSecs = fullWidth * center + _currentFile.SpectrumTimeTagRange.Min;

            this.SpectrumWidthText = $"{specWidthSecs:N}s";
            this.SpectrumCenterText = $"{specCenterSecs:N}s";

            _currentFile.SelectedSpectrumTimeTagRange = TimeTagRange.CenterWidth(specCenterSecs, specWidthSecs);
        }

        /// <summary>
        /// Writes the slider value straight through as the selected acquisition tag and updates its
        /// text.
        /// </summary>
        void OnAcquisitionTimeSliderValueChanged(double timeTag)
        {
            if (_currentFile == null)
                return;
            this.AcquisitonText = $"{timeTag:N}s";
            _currentFile.SelectedAcquisitionTimeTag = timeTag;
        }

        void OnMultiCorrTimeSliderValueChanged(double timeTag)
        {
            if (_currentFile == null)
                return;
            this.MultiCorrText = $"{timeTag:N}s";
            _currentFile.SelectedMultiCorrTimeTag = timeTag;
        }

        /// <summary>
        /// Inverse of OnWindowChanged: a 25 s range centered at 50 s over a 100 s range starting at
        /// 0 gives width sqrt(25/100) = 0.5 and center 0.5.
        /// </summary>
        void OnSelectedTimeTagRangeChanged(TimeTagRange ttr)
        {
            if (_currentFile == null)
                return;
            TimeTagRange maxRange = _currentFile.TimeTagRange;
            double w = maxRange.Width;
            double s = ttr.Width;

            using (this.DelayChangeNotifications())
            {
                if (w > 0)
                {
                    this.WindowWidthSliderValue = Math.Sqrt(s / w);
                    this.WindowCenterSliderValue = (ttr.Center - maxRange.Min)/w;
                }else
                {
                    this.WindowWidthSliderValue = 0;
                    this.WindowCenterSliderValue = 0;
                }
            }
        }

        /// <summary>
        /// Same inverse mapping as OnSelectedTimeTagRangeChanged, measured against
        /// SpectrumTimeTagRange.
        /// </summary>
        void OnSelectedSpectrumTimeTagRangeChanged(TimeTagRange ttr)
        {
            if (_currentFile == null)
                return;

            TimeTagRange specRange = _currentFile.SpectrumTimeTagRange;
            double w = specRange.Width;
            double s = ttr.Width;

            using (this.DelayChangeNotifications())
            {
                if (w > 0)
                {
                    this.SpectrumWidthSliderValue = Math.Sqrt(s / w);
                    this.SpectrumCenterSliderValue = (ttr.Center - specRange.Min) / w;
                }
                else
                {
                    this.SpectrumWidthSliderValue = 0;
                    this.SpectrumCenterSliderValue = 0;
                }
            }
        }

        /// <summary>
        /// Fody weaving makes each [Reactive] setter raise property-change notifications, which
        /// drive the WhenAnyValue subscriptions in the constructor.
        /// </summary>
        [Reactive] public string TimeText { get; private set; }
        [Reactive] public double WindowWidthSliderValue { get; set; }
        [Reactive] public string WindowWidthText { get; private set; }
        [Reactive] public double WindowCenterSliderValue { get; set; }
        [Reactive] public string WindowCenterText { get; private set; }
        [Reactive] public double SpectrumCenterSliderValue { get; set; }
        [Reactive] public string SpectrumCenterText { get; private set; }
        [Reactive] public double SpectrumWidthSliderValue { get; set; }
        [Reactive] public double AcquisitionTimeSliderValue { get; set; }
        [Reactive] public double MultiCorrTimeSliderValue { get; set; }
        [Reactive] public string SpectrumWidthText { get; private set; }
        [Reactive] public string AcquisitonText { get; private set; }
        [Reactive] public string MultiCorrText { get; private set; }
        /// <summary>
        /// Replaced by reference with the file's tick collections on each file change.
        /// </summary>
        [Reactive] public DoubleCollection AcquisitionTicks { get; set; }
        [Reactive] public DoubleCollection MultiCorrTicks { get; set; }
        [Reactive] public double AcquisitionMin { get; set; }
        [Reactive] public double AcquisitionMax { get; set; }
        [Reactive] public double MultiCorrMin { get; set; }
        [Reactive] public double MultiCorrMax { get; set; }
    }
}
