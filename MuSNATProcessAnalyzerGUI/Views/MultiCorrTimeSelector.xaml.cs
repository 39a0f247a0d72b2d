/*
 * A self-built TimeSelectorVM drives the multi-correlation time slider. Its bindings exist only
 * while the control is active. The view model takes the configuration held in AppContext, so every
 * view built this way reads the same AppConfiguration.
 */
using MuSNATProcessAnalyzerGUI.ViewModels;
using ReactiveUI;
using System.Reactive.Disposables;
using System.Windows.Controls;

namespace MuSNATProcessAnalyzerGUI.Views;

/// <summary>
/// Interaction logic for MultiCorrTimeSelector.xaml: the multi-correlation time tag slider, as
/// AcquisitionTimeSelector is for the acquisition time tag.
/// </summary>
public partial class MultiCorrTimeSelector : UserControl, IViewFor<TimeSelectorVM>
{
    public TimeSelectorVM ViewModel { get; set; }

    object IViewFor.ViewModel {
        get => ViewModel;
        set => ViewModel = (TimeSelectorVM)value;
    }

    public MultiCorrTimeSelector()
    {
        InitializeComponent();
        // The view model is set in the constructor, before WhenActivated runs, so the bindings
        // below always have a model to attach to.
        ViewModel = new TimeSelectorVM(AppContext.Configuration);
        // Every binding is added to d, so deactivating the control disposes all of them together.
        this.WhenActivated(
           (CompositeDisposable d) =>
           {
               this.Bind(ViewModel, m => m.TimeText, v => v.TimeText.Text).DisposeWith(d);
               // Ticks is bound one way, so the slider can show the view model's tick positions
               // but never write them back.
               this.OneWayBind(ViewModel, m => m.MultiCorrTicks, v => v.TimeTagTicksSlider.Ticks).DisposeWith(d);
               this.Bind(ViewModel, m => m.MultiCorrMin, v => v.TimeTagTicksSlider.Minimum).DisposeWith(d);
               this.Bind(ViewModel, m => m.MultiCorrMax, v => v.TimeTagTicksSlider.Maximum).DisposeWith(d);
               this.Bind(ViewModel, m => m.MultiCorrTimeSliderValue, v => v.TimeTagTicksSlider.Value).DisposeWith(d);
               this.Bind(ViewModel, m => m.MultiCorrText, v => v.TimeTagsTickText.Text).DisposeWith(d);
           }
       );
    }
}
