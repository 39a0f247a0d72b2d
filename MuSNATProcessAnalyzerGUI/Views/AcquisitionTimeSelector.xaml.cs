/*
 * Provides a slider for choosing an acquisition time, backed by a TimeSelectorVM that each control
 * instance builds for itself from the application configuration. On activation, the slider's tick
 * positions flow one-way from the view model. Its minimum, maximum and value, along with both text
 * boxes, are bound both ways. Every binding is disposed when the control deactivates.
 */
using MuSNATProcessAnalyzerGUI.ViewModels;
using MuSNATProcessAnalyzerGUI.Views;
using ReactiveUI;
using System.Reactive.Disposables;
using System.Windows.Controls;

namespace MuSNATProcessAnalyzerGUI.Views;

/// <summary>
/// Interaction logic for AcquisitionTimeSelector.xaml
/// </summary>
public partial class AcquisitionTimeSelector : UserControl, IViewFor<TimeSelectorVM>
{
    public TimeSelectorVM ViewModel { get; set; }

    object IViewFor.ViewModel {
        get => ViewModel;
        set => ViewModel = (TimeSelectorVM)value;
    }

    public AcquisitionTimeSelector()
    {
        InitializeComponent();
        // Built here, before WhenActivated, so a view model exists when the bindings are set up.
        ViewModel = new TimeSelectorVM(AppContext.Configuration);
        this.WhenActivated(
           (System.Reactive.Disposables.CompositeDisposable d) =>
           {
               this.Bind(ViewModel, m => m.TimeText, v => v.TimeText.Text).DisposeWith(d);
               // One-way, so tick positions come only from the view model and are never pushed
               // back.
               this.OneWayBind(ViewModel, m => m.AcquisitionTicks, v => v.TimeTagTicksSlider.Ticks).DisposeWith(d);
               this.Bind(ViewModel, m => m.AcquisitionMin, v => v.TimeTagTicksSlider.Minimum).DisposeWith(d);
               this.Bind(ViewModel, m => m.AcquisitionMax, v => v.TimeTagTicksSlider.Maximum).DisposeWith(d);
               this.Bind(ViewModel, m => m.AcquisitionTimeSliderValue, v => v.TimeTagTicksSlider.Value).DisposeWith(d);
               this.Bind(ViewModel, m => m.AcquisitonText, v => v.TimeTagsTickText.Text).DisposeWith(d);


           }
       );
    }
}
