/*
 * Code-behind for a WPF control that shows multi-correlation graphs from a MultiCorrGraphAreaVM as
 * two lists, one for even and one for odd items, plus an add button. ReactiveUI bindings made on
 * activation link both lists and the add command. Separately, a change listener on the ViewModel
 * dependency property copies each new view model into MultiCorrGraphAreaVM and DataContext, so
 * plain XAML bindings resolve against it. The delete and fullscreen click handlers read a plot
 * wrapper from the clicked button's CommandParameter and pass it to the view model.
 */
using System.ComponentModel;
using System.Reactive.Disposables;
using System.Windows;
using System.Windows.Controls;
using ReactiveUI;
using MuSNATProcessAnalyzerGUI.ViewModels;
using OxyPlot;

namespace MuSNATProcessAnalyzerGUI.Views
{
    /// <summary>
    /// Interaction logic for MultiCorrGraphArea.xaml
    /// </summary>
    public partial class MultiCorrGraphArea : UserControl, IViewFor<MultiCorrGraphAreaVM>
    {
        public MultiCorrGraphAreaVM MultiCorrGraphAreaVM { get; set; }

        public MultiCorrGraphAreaVM ViewModel
        {
            get { return (MultiCorrGraphAreaVM)GetValue(ViewModelProperty); }
            set { SetValue(ViewModelProperty, value); }
        }

        public static readonly DependencyProperty ViewModelProperty =
          DependencyProperty.Register("ViewModel", typeof(MultiCorrGraphAreaVM), typeof(MultiCorrGraphArea), new PropertyMetadata(null));

        /// <summary>
        /// Descriptor used in the constructor to get notified whenever ViewModelProperty changes on
        /// a given instance.
        /// </summary>
        public static readonly DependencyPropertyDescriptor viewModelIsAvailable =
            DependencyPropertyDescriptor.FromProperty(ViewModelProperty, typeof(MultiCorrGraphArea));

        object IViewFor.ViewModel
        {
            get { return ViewModel; }
            set { ViewModel = (MultiCorrGraphAreaVM)value; }
        }

        public MultiCorrGraphArea()
        {
            InitializeComponent();

            this.WhenActivated(disposables =>
            {
                this.OneWayBind(
                    ViewModel,
                    m => m.Graphs_Even,
                    v => v.GraphList_Even.ItemsSource)
                .DisposeWith(disposables);

                this.OneWayBind(
                    ViewModel,
                    m => m.Graphs_Odd,
                    v => v.GraphList_Odd.ItemsSource)
                .DisposeWith(disposables);

                // Bind AddGraph
                this.BindCommand(
                    ViewModel,
                    vm => vm.AddGraphCommand,
                    v => v.AddGraphButton)
                .DisposeWith(disposables);
            });

            // Registered for this instance only; it runs on every change of ViewModel, including a
            // change to null, which also clears DataContext.
            viewModelIsAvailable.AddValueChanged(this, (sender, args) =>
            {
                MultiCorrGraphAreaVM = this.ViewModel;
                this.DataContext = MultiCorrGraphAreaVM;
            });
        }

        /// <summary>
        /// The sender is cast directly to Button, so a different sender throws; the `as` cast gives
        /// null when CommandParameter is not a wrapper, and that null is what DeleteGraph receives.
        /// </summary>
        private void DeleteGraphButton_Click(object sender, RoutedEventArgs e)
        {
            var buttonSender = (Button)sender;
            var command_wrapper = buttonSender.CommandParameter as MultiCorrPlotWrapperVM;
            ViewModel.DeleteGraph(command_wrapper);
        }

        /// <summary>
        /// Follows the same pattern as the delete handler, so a missing or mistyped
        /// CommandParameter reaches LoadFullscreenView as null.
        /// </summary>
        private void FullscreenToggleButton_Click(object sender, RoutedEventArgs e)
        {
            var buttonSender = (Button)sender;
            MultiCorrPlotWrapperVM command_wrapper = buttonSender.CommandParameter as MultiCorrPlotWrapperVM;
            ViewModel.LoadFullscreenView(command_wrapper);
        }
    }
}
