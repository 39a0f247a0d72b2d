/*
 * Hosts an acquisition plot whose view model arrives through the ViewModel dependency property.
 * When that property changes, a value-changed handler copies the new view model into
 * SurfacePlotWrapperVM and makes it the DataContext, so the XAML bindings follow it. While the
 * control is active, the view model's SurfacePlotVM flows one-way into the embedded
 * SurfacePlotView. A combo box selection asks the view model to load the plot for the chosen
 * index.
 */
using MuSNATProcessAnalyzerGUI.ViewModels;
using OxyPlot;
using ReactiveUI;
using System;
using System.Reactive.Disposables;
using System.Windows;
using System.Windows.Controls;
using OxyPlot.Series;
using OxyPlot.Axes;
using System.ComponentModel;
using SurfacePlot.ViewModels;
using SurfacePlot;
using OxyPlot.Wpf;

namespace MuSNATProcessAnalyzerGUI.Views;


/// <summary>
/// Interaction logic for AcquisitionPlotWrapper.xaml
/// </summary>
public partial class AcquisitionPlotWrapper : UserControl, IViewFor<AcquisitionPlotWrapperVM>
{
    public static readonly DependencyProperty ViewModelProperty =
           DependencyProperty.Register("ViewModel", typeof(AcquisitionPlotWrapperVM), typeof(AcquisitionPlotWrapper), new PropertyMetadata(null));

    /// <summary>
    /// Descriptor for ViewModelProperty, used to subscribe to changes of that property on a given
    /// instance.
    /// </summary>
    public static readonly DependencyPropertyDescriptor viewModelIsAvailable = DependencyPropertyDescriptor.FromProperty(
            AcquisitionPlotWrapper.ViewModelProperty, typeof(AcquisitionPlotWrapper));

    public AcquisitionPlotWrapperVM SurfacePlotWrapperVM { get; set; }

    public AcquisitionPlotWrapperVM ViewModel
    {
        get => (AcquisitionPlotWrapperVM)GetValue(ViewModelProperty);
        set => SetValue(ViewModelProperty, value);
    }

    object IViewFor.ViewModel
    {
        get => ViewModel;
        set => ViewModel = (AcquisitionPlotWrapperVM)value;
    }

    public AcquisitionPlotWrapper()
    {
        InitializeComponent();
        // Runs on every later assignment of ViewModel, not just once, so DataContext always tracks
        // the current view model.
        viewModelIsAvailable.AddValueChanged(this, (sender, args) =>
        {
            SurfacePlotWrapperVM = ViewModel;
            DataContext = SurfacePlotWrapperVM;
        });

      
        this.WhenActivated(
           (CompositeDisposable d) =>
           {
               // Disposed with d, so the binding ends when the control deactivates.
               this.OneWayBind(ViewModel, m => m.SurfacePlotVM, v => v.SurfacePlotView.ViewModel).DisposeWith(d);
           }
       );
    }

    public void ComboBox_SelectionChanged(Object sender, EventArgs e)
    {

        int selectedIndex = satReceiverCombis.SelectedIndex;

        // SelectedIndex is -1 when nothing is selected, so no load is requested then.
        if (selectedIndex > -1)
        {
            ViewModel.LoadAcquisitionPlot(selectedIndex);
        }
    }
}
