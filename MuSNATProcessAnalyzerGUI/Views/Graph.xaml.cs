/*
 * Code-behind for a WPF control that shows an OxyPlot chart from a GraphVM, together with a
 * configurator child, summary labels and a drag handle for resizing. On activation it binds the
 * plot model, the configurator view model and the statistic values. It also installs a mouse-wheel
 * command on the plot's controller that forwards to the view model's zoom handler. All of these
 * are undone on deactivation. Height is changed in OnMouseMove by a small state machine: a press
 * over DragHandle starts a drag with mouse capture, each move adds its vertical offset to Height,
 * and the first move with the button up ends the drag.
 */
using System;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ReactiveUI;
using MuSNATProcessAnalyzerGUI.ViewModels;

using OxyPlot;
using OxyPlot.Series;
using OxyPlot.Axes;
using OxyPlot.Annotations;

namespace MuSNATProcessAnalyzerGUI.Views
{
    /// <summary>
    /// Interaction logic for Graph.xaml
    /// </summary>
    public partial class Graph : UserControl, IViewFor<GraphVM>
    {
        #region ViewModel
        public static readonly DependencyProperty ViewModelProperty =
            DependencyProperty.Register("ViewModel", typeof(GraphVM), typeof(Graph), new PropertyMetadata(null));

        public GraphVM ViewModel
        {
            get { return (GraphVM)GetValue(ViewModelProperty); }
            set { SetValue(ViewModelProperty, value); }
        }

        object IViewFor.ViewModel
        {
            get { return ViewModel; }
            set { ViewModel = (GraphVM)value; }
        }
        #endregion ViewModel

        #region Constructor
        public Graph()
        {
            InitializeComponent();

            this.WhenActivated(disposables =>
            {
                this.OneWayBind(
                    ViewModel,
                    m => m.PlotModel,
                    v => v.PlotView.Model
                )
                .DisposeWith(disposables);

                // A PlotModel can be shown by one PlotView at a time, and a view activated again
                // may be a new one, so this one lets go of the model when it deactivates.
                Disposable.Create(() => PlotView.Model = null).DisposeWith(disposables);

                // Feeds the configurator child the view model's own configurator, so the two views
                // share one state.
                this.OneWayBind(
                    ViewModel,
                    m => m.ConfiguratorVM,
                    v => v.Configurator.ViewModel
                )
                .DisposeWith(disposables);

                // Bind scroll (zoom)
                BindOxyWheelCommand(
                    this.PlotView,
                    OxyModifierKeys.None,
                    (args) => ViewModel.HandleZoom(args)
                )
                .DisposeWith(disposables);

                // Bind and update extra data labels
                this.OneWayBind(
                    ViewModel,
                    m => m.AverageValue,
                    v => v.AverageLabel.Text,
                    (num) => string.Format("Average: {0:G2}", num)
                )
                .DisposeWith(disposables);

                // G2 keeps two significant digits and switches to exponent form for larger
                // magnitudes, e.g. 0.12345 shows as "0.12" and 1234.5 as "1.2E+03".
                this.OneWayBind(
                    ViewModel,
                    m => m.DeviationValue,
                    v => v.StandardDeviationLabel.Text,
                    (num) => string.Format("Standard deviation: {0:G2}", num)
                )
                .DisposeWith(disposables);

                this.OneWayBind(
                    ViewModel,
                    m => m.TrendSlopeValue,
                    v => v.TrendSlopeLabel.Text,
                    (num) => string.Format("Trend slope: {0:G2}", num)
                )
                .DisposeWith(disposables);

                // Hidden, unlike Collapsed, keeps the indicator's layout space, so nearby labels
                // do not move when it appears.
                this.OneWayBind(
                    ViewModel,
                    m => m.OmitsPoints,
                    v => v.OmitsPoints.Visibility,
                    b => b ? Visibility.Visible : Visibility.Hidden
                )
                .DisposeWith(disposables);
            });
        }

        /// <summary>
        /// Returns a disposable that unbinds exactly the command instance bound here, so disposing
        /// it removes only this wheel handler.
        /// </summary>
        private static IDisposable BindOxyWheelCommand(
                IPlotView plotView,
                OxyModifierKeys modifiers,
                Action<OxyMouseWheelEventArgs> action
            )
        {
            var plotController = plotView.ActualController;

            // The view and controller arguments are ignored; only the wheel event data reaches the
            // action.
            var command = new DelegatePlotCommand<OxyMouseWheelEventArgs>(
                    (view, controller, args) => action(args)
                );
            plotController.BindMouseWheel(modifiers, command);

            return System.Reactive.Disposables.Disposable.Create(
                () => plotController.Unbind(command)
            );
        }
        #endregion Constructor

        #region Height resizing code
        /// <summary>
        /// True from a press over DragHandle until the first mouse move seen with the left button
        /// up; release is noticed here, not through a mouse-up handler.
        /// </summary>
        bool isDragging;
        /// <summary>
        /// Last pointer position in this control's coordinates during a drag; null when no drag is
        /// in progress.
        /// </summary>
        Point? dragAbsPos;

        protected override void OnMouseMove(System.Windows.Input.MouseEventArgs e)
        {
            // Leaves the event alone if a child already handled it.
            if (e.Handled) return;

            var position = e.GetPosition(this);
            bool mouseDown = e.LeftButton == System.Windows.Input.MouseButtonState.Pressed;
            bool isHovering = DragHandle.IsMouseOver;
            bool beginDragging = isHovering && mouseDown;
            bool stopDragging = isDragging && mouseDown == false;

            // Outside the handle and not dragging, the cursor is not changed and the event stays
            // unhandled for other elements.
            if (!isDragging && !isHovering) return;

            if (isHovering || isDragging)
            {
                System.Windows.Input.Mouse.SetCursor(System.Windows.Input.Cursors.SizeNS);
            }

            if (beginDragging)
            {
                isDragging = true;
                dragAbsPos = position;
                // Capturing the mouse keeps move events coming to this control even when the
                // pointer leaves it during the drag.
                System.Windows.Input.Mouse.Capture(this);
            }

            // Cannot fire together with beginDragging, since that needs the button down and this
            // needs it up.
            if (stopDragging)
            {
                isDragging = false;
                dragAbsPos = null;
                System.Windows.Input.Mouse.Capture(null);
            }

            if (isDragging && dragAbsPos != null)
            {
                // The offset is measured from the previous position, not from where the drag
                // began, e.g. last Y 100, now Y 112 and Height 200 gives a new Height of 212.
                double deltaY = position.Y - dragAbsPos.Value.Y;
                double newHeight = this.Height + deltaY;

                // A height under 20 is rejected without moving the anchor, e.g. Height 25 and a
                // delta of -10 gives 15 and is ignored, so later moves are still measured from the
                // old anchor.
                if (newHeight < 20) return;

                dragAbsPos = position;
                this.Height = newHeight;
            }

            // Marks the move as consumed so ancestors do not act on it during hover or drag.
            e.Handled = true;
        }
        #endregion Height resizing code
    }
}
