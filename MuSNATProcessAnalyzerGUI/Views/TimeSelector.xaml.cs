/*
 * Provides width and center sliders for a time window, backed by a TimeSelectorVM that each
 * instance constructs from the application configuration. On activation, both slider values are
 * bound two-way to the view model. The matching labels and the time text are bound one-way for
 * display. Every binding is disposed when the control deactivates.
 */
using MuSNATProcessAnalyzerGUI.ViewModels;
using ReactiveUI;
using System;
using System.Reactive.Disposables;
using System.Windows.Controls;

namespace MuSNATProcessAnalyzerGUI.Views;

/// <summary>
/// Interaction logic for TimeSelector.xaml
/// </summary>
public partial class TimeSelector : UserControl, IViewFor<TimeSelectorVM>
{
    public TimeSelectorVM ViewModel { get; set; }

    object IViewFor.ViewModel {
        get => ViewModel;
        set => ViewModel = (TimeSelectorVM)value;
    }

    public TimeSelector()
    {
        InitializeComponent();
        // Assigned before WhenActivated so the bindings below find a view model when they are
        // created.
        ViewModel = new TimeSelectorVM(AppContext.Configuration);
        this.WhenActivated(
           (CompositeDisposable d) =>
           {
               this.OneWayBind(ViewModel, m => m.TimeText, v => v.TimeText.Text).DisposeWith(d);

               //window width plot parameters
               this.Bind(ViewModel, m => m.WindowWidthSliderValue, v => v.WindowWidthSlider.Value).DisposeWith(d);
               this.OneWayBind(ViewModel, m => m.WindowWidthText, v => v.WindowWidthText.Text).DisposeWith(d);

               //window center plot parameters
               this.Bind(ViewModel, m => m.WindowCenterSliderValue, v => v.WindowCenterSlider.Value).DisposeWith(d);
               // Display only: the label shows the view model's text for the current center value.
               this.OneWayBind(ViewModel, m => m.WindowCenterText, v => v.WindowCenterText.Text).DisposeWith(d);

           }
       );
    }


}
