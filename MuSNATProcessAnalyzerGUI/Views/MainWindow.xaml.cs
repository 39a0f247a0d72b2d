/*
 * Hosts the main window. The constructor creates its MainWindowVM from AppContext.Configuration.
 * While the window is active, it passes each child view model of that MainWindowVM to the matching
 * child control, so each child view binds its own content. Every binding is registered inside
 * WhenActivated and disposed through the supplied disposable when the window deactivates.
 */
using MuSNATProcessAnalyzerGUI.ViewModels;
using ReactiveUI;
using System.Reactive.Disposables;
using System.Windows;
using System.Windows.Controls;

namespace MuSNATProcessAnalyzerGUI.Views {
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window, IViewFor<MainWindowVM> {
        /// <summary>
        /// Stored as a dependency property, so ReactiveUI bindings can observe when it changes; it
        /// stays null until the constructor assigns it.
        /// </summary>
        public static readonly DependencyProperty ViewModelProperty = DependencyProperty.Register(
            nameof(ViewModel), typeof(MainWindowVM), typeof(MainWindow), new PropertyMetadata(null));

        public MainWindowVM ViewModel {
            get => (MainWindowVM)GetValue(ViewModelProperty);
            set => SetValue(ViewModelProperty, value);
        }

        /// <summary>
        /// ReactiveUI sets the view model through this untyped member; the cast throws if any other
        /// type is passed.
        /// </summary>
        object IViewFor.ViewModel {
            get => ViewModel;
            set => ViewModel = (MainWindowVM)value;
        }

        public MainWindow() {
            InitializeComponent();

            this.WhenActivated((disposable) => {
                this.OneWayBind(ViewModel, m => m.FileConfiguratorVM, v => v.FileConfigurator.ViewModel).DisposeWith(disposable);
                this.OneWayBind(ViewModel, m => m.VideoImageContainerVM, v => v.VideoImageContainer.ViewModel).DisposeWith(disposable);
                this.OneWayBind(ViewModel, m => m.MapViewVm, v => v.MapView.ViewModel).DisposeWith(disposable);
                this.OneWayBind(ViewModel, m => m.SpectrumInfoGraphAreaVm, v => v.SpectrumInfoGraphArea.ViewModel).DisposeWith(disposable);
                this.OneWayBind(ViewModel, m => m.AcquisitionGraphAreaVm, v => v.AcquisitionGraphArea.ViewModel).DisposeWith(disposable);
                this.OneWayBind(ViewModel, m => m.MultiCorrGraphAreaVm, v => v.MultiCorrGraphArea.ViewModel).DisposeWith(disposable);

                // Hidden rather than Collapsed, so the configurator keeps its layout space even
                // while it has no view model.
                this.OneWayBind(ViewModel, m => m.FileConfiguratorVM, v => v.FileConfigurator.Visibility,
                    vm => vm != null ? Visibility.Visible : Visibility.Hidden).DisposeWith(disposable);
            });

            // Assigned after WhenActivated is registered; the bindings watch the ViewModel
            // property, so this value still reaches the child controls.
            ViewModel = new MainWindowVM(AppContext.Configuration);
        }
    }
}
