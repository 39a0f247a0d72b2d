/*
 * Shows a single button whose label, background colour and click action come from
 * SatelliteChannelSelectorButtonVM. These bindings exist only while the control is active and are
 * disposed when it deactivates.
 */
using MuSNATProcessAnalyzerGUI.ViewModels;
using ReactiveUI;
using System.Reactive.Disposables;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace MuSNATProcessAnalyzerGUI.Views {
    /// <summary>
    /// Interaction logic for SatelliteChannelSelectorButton.xaml
    /// </summary>
    public partial class SatelliteChannelSelectorButton : UserControl, IViewFor<SatelliteChannelSelectorButtonVM> {
        public static readonly DependencyProperty ViewModelProperty = DependencyProperty.Register(
            nameof(ViewModel), typeof(SatelliteChannelSelectorButtonVM), typeof(SatelliteChannelSelectorButton), new PropertyMetadata(null));

        public SatelliteChannelSelectorButtonVM ViewModel {
            get => (SatelliteChannelSelectorButtonVM)GetValue(ViewModelProperty);
            set => SetValue(ViewModelProperty, value);
        }

        object IViewFor.ViewModel {
            get => ViewModel;
            set => ViewModel = (SatelliteChannelSelectorButtonVM)value;
        }

        public SatelliteChannelSelectorButton() {
            InitializeComponent();

            this.WhenActivated((disposable) => {
                this.OneWayBind(ViewModel, m => m.DisplayName, v => v.Button.Content).DisposeWith(disposable);
                // Each change of Color creates a new SolidColorBrush, because Background takes a
                // brush and not a Color.
                this.OneWayBind(ViewModel, m => m.Color, v => v.Button.Background,
                        color => new SolidColorBrush(color)).DisposeWith(disposable);

                // A click runs ClickCommand, and the button is enabled or disabled according to
                // the command's CanExecute.
                this.BindCommand(ViewModel, m => m.ClickCommand, v => v.Button).DisposeWith(disposable);
            });
        }
    }
}
