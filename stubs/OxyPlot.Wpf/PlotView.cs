// Stand-in for OxyPlot.Wpf's PlotView, only so the WPF code compiles where that package is not
// served. It holds the model and controller but renders nothing; Windows builds use the real package.
using System.Windows;
using System.Windows.Controls;

namespace OxyPlot.Wpf
{
    public class PlotView : Control, IPlotView
    {
        public static readonly DependencyProperty ModelProperty =
            DependencyProperty.Register(nameof(Model), typeof(PlotModel), typeof(PlotView), new PropertyMetadata(null));

        public static readonly DependencyProperty ControllerProperty =
            DependencyProperty.Register(nameof(Controller), typeof(IPlotController), typeof(PlotView), new PropertyMetadata(null));

        private readonly IPlotController defaultController = new PlotController();

        public PlotModel Model
        {
            get => (PlotModel)GetValue(ModelProperty);
            set => SetValue(ModelProperty, value);
        }

        public IPlotController Controller
        {
            get => (IPlotController)GetValue(ControllerProperty);
            set => SetValue(ControllerProperty, value);
        }

        public PlotModel ActualModel => Model;

        Model IView.ActualModel => Model;

        public IController ActualController => Controller ?? defaultController;

        public OxyRect ClientArea => new OxyRect(0, 0, ActualWidth, ActualHeight);

        public void HideTracker() { }

        public void HideZoomRectangle() { }

        /// <summary>
        /// Empty in this stub, whereas OxyPlot's PlotView refreshes the model and redraws it, so
        /// InvalidatePlot calls change nothing on screen here.
        /// </summary>
        public void InvalidatePlot(bool updateData = true) { }

        public void SetClipboardText(string text) { }

        public void SetCursorType(CursorType cursorType) { }

        /// <summary>
        /// No tracker is ever drawn in this stub, unlike OxyPlot's PlotView.
        /// </summary>
        public void ShowTracker(TrackerHitResult trackerHitResult) { }

        public void ShowZoomRectangle(OxyRect rectangle) { }
    }
}
