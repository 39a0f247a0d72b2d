/*
 * Provides sliders that set the width and center of a spectrum window, backed by a TimeSelectorVM
 * that each control instance creates from the application configuration. While the control is
 * active, both slider values are bound two-way, so dragging either slider updates the view model.
 * Their labels and the time text are shown one-way from the view model. All of these bindings are
 * disposed on deactivation.
 */
using MuSNATProcessAnalyzerGUI.ViewModels;
using ReactiveUI;
using System.Reactive.Disposables;
using System.Windows.Controls;

namespace MuSNATProcessAnalyzerGUI.Views;

/// <summary>
/// Interaction logic for SpectrumTimeSelector.xaml
/// </summary>
public partial class SpectrumTimeSelector : UserControl, IViewFor<TimeSelectorVM>
{
    public TimeSelectorVM ViewModel { get; set; }

    object IViewFor.ViewModel {
        get => ViewModel;
        set => ViewModel = (TimeSelectorVM)value;
    }

    public SpectrumTimeSelector()
    {
        InitializeComponent();
        // Created before activation so every binding below has a view model to attach to.
        ViewModel = new TimeSelectorVM(AppContext.Configuration);
        this.WhenActivated(
           (CompositeDisposable d) =>
           {

               this.OneWayBind(ViewModel, m => m.TimeText, v => v.TimeText.Text).DisposeWith(d);

               //window spectrum width plot parameters
               this.Bind(ViewModel, m => m.SpectrumWidthSliderValue, v => v.WindowSpectrumWidthSlider.Value).DisposeWith(d);
               // The label only displays text that the view model derives, so nothing typed here
               // flows back.
               this.OneWayBind(ViewModel, m => m.SpectrumWidthText, v => v.WindowSpectrumWidthText.Text).DisposeWith(d);

               //window spectrum center plot parameters
           
               this.Bind(ViewModel, m => m.SpectrumCenterSliderValue, v => v.SpectrumCenterSlider.Value).DisposeWith(d);
               this.OneWayBind(ViewModel, m => m.SpectrumCenterText, v => v.SpectrumCenterText.Text).DisposeWith(d);

           }
       );
    }
}
