/*
 * Shows a table of satellite channel rows taken from a SatelliteChannelSelectorTableVM. The view
 * model is held in a dependency property with a null default, so it can be assigned from outside
 * the control. While the control is active, the view model's Rows collection is bound one-way to
 * the Rows element's ItemsSource. That binding is disposed on deactivation.
 */
using MuSNATProcessAnalyzerGUI.ViewModels;
using MuSNATProcessAnalyzerGUI.Views;
using ReactiveUI;
using System.Reactive.Disposables;
using System.Windows;
using System.Windows.Controls;

namespace MuSNATProcessAnalyzerGUI.Views
{
    /// <summary>
    /// Interaction logic for SatelliteChannelSelectorTable.xaml
    /// </summary>
    public partial class SatelliteChannelSelectorTable : IViewFor<SatelliteChannelSelectorTableVM>
    {
        public SatelliteChannelSelectorTable()
        {
            InitializeComponent();

            this.WhenActivated(
               (System.Reactive.Disposables.CompositeDisposable d) =>
               {
                   // One-way, so the table displays the view model's collection without replacing
                   // it.
                   this.OneWayBind(ViewModel, m => m.Rows, v => v.Rows.ItemsSource).DisposeWith(d);

               }
           );
        }


        /// <summary>
        /// Registered as a dependency property rather than a plain property, so WPF bindings and
        /// styles can set it.
        /// </summary>
        public static readonly DependencyProperty ViewModelProperty =
           DependencyProperty.Register("ViewModel", typeof(SatelliteChannelSelectorTableVM), typeof(SatelliteChannelSelectorTable), new PropertyMetadata(null));

        public SatelliteChannelSelectorTableVM ViewModel
        {
            get => (SatelliteChannelSelectorTableVM)GetValue(ViewModelProperty);
            set => SetValue(ViewModelProperty, value);
        }

        object IViewFor.ViewModel
        {
            get => ViewModel;
            set => ViewModel = (SatelliteChannelSelectorTableVM)value;
        }
    }
}
