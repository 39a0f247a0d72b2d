/*
 * Shows one row of selector buttons by binding the view model's Buttons collection to an items
 * control. The binding lasts only while the control is active.
 */
using ReactiveUI;
using System.Reactive.Disposables;
using System.Windows;
using System.Windows.Controls;
using MuSNATProcessAnalyzerGUI.ViewModels;

namespace MuSNATProcessAnalyzerGUI.Views
{
    /// <summary>
    /// Interaction logic for SatelliteChannelSelectorRow.xaml
    /// </summary>
    public partial class SatelliteChannelSelectorRow : UserControl, IViewFor<SatelliteChannelSelectorRowVM>
    {
        public static readonly DependencyProperty ViewModelProperty = DependencyProperty.Register(
            nameof(ViewModel), typeof(SatelliteChannelSelectorRowVM), typeof(SatelliteChannelSelectorRow), new PropertyMetadata(null));

        public SatelliteChannelSelectorRowVM ViewModel
        {
            get => (SatelliteChannelSelectorRowVM)GetValue(ViewModelProperty);
            set => SetValue(ViewModelProperty, value);
        }

        object IViewFor.ViewModel
        {
            get => ViewModel;
            set => ViewModel = (SatelliteChannelSelectorRowVM)value;
        }

        public SatelliteChannelSelectorRow()
        {
            InitializeComponent();

            this.WhenActivated((disposable) => {
                // Setting ItemsSource gives the items control each element of Buttons; a null
                // collection leaves the row empty.
                this.OneWayBind(ViewModel, m => m.Buttons, v => v.Buttons.ItemsSource).DisposeWith(disposable);
            });
        }
    }
}
