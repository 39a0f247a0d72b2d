/*
 * Lets the user choose a receiver combination, a display type and a channel type, and asks
 * MultiCorrPlotWrapperVM to load the matching plot. The selections are kept in SelectedType and
 * ChannelType. All three handlers send the combo box index and both strings to LoadMultiCorrPlot.
 * This view uses both ReactiveUI bindings and a plain DataContext, so XAML {Binding} expressions
 * also resolve against the view model.
 */
using MuSNATProcessAnalyzerGUI.ViewModels;
using ReactiveUI;
using System;
using System.ComponentModel;
using System.Reactive.Disposables;
using System.Windows;
using System.Windows.Controls;

namespace MuSNATProcessAnalyzerGUI.Views {
    /// <summary>
    /// Interaction logic for MultiCorrPlotWrapper.xaml
    /// </summary>
    public partial class MultiCorrPlotWrapper : UserControl, IViewFor<MultiCorrPlotWrapperVM> {
        public static readonly DependencyProperty ViewModelProperty =
    DependencyProperty.Register(nameof(ViewModel), typeof(MultiCorrPlotWrapperVM), typeof(MultiCorrPlotWrapper), new PropertyMetadata(null));

        public MultiCorrPlotWrapperVM MultiCorrPlotWrapperVM { get; set; }
        public string SelectedType { get; set; }
        public string ChannelType { get; set; }
        /// <summary>
        /// This descriptor is used to get a callback each time the ViewModel dependency property
        /// changes on an instance.
        /// </summary>
        public static readonly DependencyPropertyDescriptor viewModelIsAvailable =
            DependencyPropertyDescriptor.FromProperty(ViewModelProperty, typeof(MultiCorrPlotWrapper));

        public MuSNATProcessAnalyzerGUI.ViewModels.MultiCorrPlotWrapperVM ViewModel {
            get => (MuSNATProcessAnalyzerGUI.ViewModels.MultiCorrPlotWrapperVM)GetValue(ViewModelProperty);
            set => SetValue(ViewModelProperty, value);
        }

        object IViewFor.ViewModel {
            get => ViewModel;
            set => ViewModel = (MultiCorrPlotWrapperVM)value;
        }

        public MultiCorrPlotWrapper() {
            InitializeComponent();
            // Copies every new view model into the plain property and into DataContext, so XAML
            // bindings follow later replacements too.
            viewModelIsAvailable.AddValueChanged(this, (sender, args) => { MultiCorrPlotWrapperVM = this.ViewModel; DataContext = MultiCorrPlotWrapperVM; });

            this.WhenActivated((disposable) => {
                this.OneWayBind(ViewModel, m => m.SurfacePlotVM, v => v.SurfacePlotView.ViewModel).DisposeWith(disposable);
            });

            // These defaults match the "Absolute Value" radio button, which is checked on the next
            // line.
            SelectedType = "Absolute Value";
            ChannelType = "Data";
            this.AV.IsChecked = true;
        }

        /// <summary>
        /// Reloads the plot for the newly selected combination. An index of -1 means nothing is
        /// selected, so nothing is loaded. If SelectedType is null, no plot is loaded; instead the
        /// defaults are restored and the DC check state is taken from ViewModel.DataIsChecked.
        /// </summary>
        public void ComboBox_SelectionChanged(Object sender, EventArgs e) {
            var index = satReceiverCombis.SelectedIndex;
            if (SelectedType != null) {
                if (index > -1) {
                    ViewModel.LoadMultiCorrPlot(index, SelectedType, ChannelType);
                }
            }
            else {
                SelectedType = "Absolute Value";
                ChannelType = "Data";
                AV.IsChecked = true;
                DC.IsChecked = ViewModel.DataIsChecked;
            }
        }

        /// <summary>
        /// The button's Content text becomes the display type; for example, checking "Absolute
        /// Value" passes that exact string to LoadMultiCorrPlot. The plot is reloaded only when the
        /// sender is now checked and a combination is selected.
        /// </summary>
        private void DisplayType_Checked(object sender, RoutedEventArgs e) {
            var type = sender as RadioButton;
            if (type.IsChecked.Value) {
                SelectedType = type.Content.ToString();
                var index = satReceiverCombis.SelectedIndex;
                if (index > -1) {
                    ViewModel.LoadMultiCorrPlot(index, SelectedType, ChannelType);
                }
            }
        }

        /// <summary>
        /// Works the same way as DisplayType_Checked but sets ChannelType, for example "Data", and
        /// keeps the current display type.
        /// </summary>
        private void ChannelType_Checked(object sender, RoutedEventArgs e) {
            var type = sender as RadioButton;
            if (type.IsChecked.Value) {
                ChannelType = type.Content.ToString();
                var index = satReceiverCombis.SelectedIndex;
                if (index > -1) {
                    ViewModel.LoadMultiCorrPlot(index, SelectedType, ChannelType);
                }
            }
        }
    }
}
