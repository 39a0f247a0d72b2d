/*
 * Code-behind for a video frame viewer: it shows the view model's current bitmap, collapses or
 * reveals an expansion area and wires toggle, previous-frame and next-frame buttons to commands.
 * The view model is not created here; it arrives through the ViewModel dependency property, and
 * the ReactiveUI bindings made on activation pick it up once it is set.
 */
using MuSNATProcessAnalyzerGUI.ViewModels;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Reactive.Linq;
using System.Windows.Threading;
using System.Reactive.Disposables;
using OxyPlot;
using AutoGrid;

namespace MuSNATProcessAnalyzerGUI.Views
{
    /// <summary>
    /// Interaction logic for VideoImageContainer.xaml
    /// </summary>
    public partial class VideoImageContainer : UserControl, IViewFor<VideoImageContainerVM>
    {
        // Using a DependencyProperty as the backing store for ViewModel.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty ViewModelProperty =
            DependencyProperty.Register("ViewModel", typeof(VideoImageContainerVM), typeof(VideoImageContainer), new PropertyMetadata(null));

        /// <summary>
        /// Stored in the dependency property so it can be set through WPF binding or styling.
        /// </summary>
        public VideoImageContainerVM ViewModel
        {
            get { return (VideoImageContainerVM)GetValue(ViewModelProperty); }
            set { SetValue(ViewModelProperty, value); }
        }

        // Still required for IViewFor<T> compatibility
        object IViewFor.ViewModel
        {
            get { return ViewModel; }
            set { ViewModel = (VideoImageContainerVM)value; }
        }

        public VideoImageContainer()
        {
            InitializeComponent();

            this.WhenActivated(disposables =>
            {
                // Each new BitmapSource value reported by the view model becomes the displayed
                // image.
                this.OneWayBind(ViewModel,
                        m => m.BitmapSource,
                        v => v.Image.Source)
                    .DisposeWith(disposables);

                // Collapsed rather than Hidden, so the closed expansion area takes no layout
                // space.
                this.OneWayBind(ViewModel,
                        m => m.IsExpanded,
                        v => v.ExpansionArea.Visibility,
                        expanded => expanded ? Visibility.Visible : Visibility.Collapsed)
                    .DisposeWith(disposables);

                this.BindCommand(ViewModel,
                        m => m.ToggleExpansionCommand,
                        v => v.ToggleButton)
                    .DisposeWith(disposables);

                // Frame navigation buttons; their enabled state follows each command's ability to
                // execute.
                this.BindCommand(ViewModel,
                        m => m.GotoPreviousFrameCommand,
                        v => v.PreviousFrameButton)
                    .DisposeWith(disposables);

                this.BindCommand(ViewModel,
                        m => m.GotoNextFrameCommand,
                        v => v.NextFrameButton)
                    .DisposeWith(disposables);

            });
        }
    }
}
