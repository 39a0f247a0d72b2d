/*
 * Shows a map panel whose expansion area opens and closes through a toggle button. The button runs
 * the view model's ToggleExpansionCommand, and the IsExpanded flag then decides whether the area
 * is shown. MapVM is passed on to the inner map container, which does its own binding.
 */
using AutoGrid;
using MuSNATProcessAnalyzerGUI.ViewModels;
using MuSNATMap.ViewModels;
using ReactiveUI;
using System.Reactive.Disposables;
using System.Windows;
using System.Windows.Controls;

namespace MuSNATProcessAnalyzerGUI.Views {
    public partial class MapView : UserControl, IViewFor<MapViewVM> {
        public static readonly DependencyProperty ViewModelProperty = DependencyProperty.Register(
            nameof(ViewModel), typeof(MapViewVM), typeof(MapView), new PropertyMetadata(null));

        public MapViewVM ViewModel {
            get => (MapViewVM)GetValue(ViewModelProperty);
            set => SetValue(ViewModelProperty, value);
        }

        object IViewFor.ViewModel {
            get => ViewModel;
            set => ViewModel = (MapViewVM)value;
        }

        public MapView() {
            InitializeComponent();

            this.WhenActivated((disposable) => {
                // BindCommand also links the button's enabled state to the command's CanExecute.
                this.BindCommand(ViewModel, m => m.ToggleExpansionCommand, v => v.ToggleButton).DisposeWith(disposable);

                // Collapsed removes the area from layout, so the panel shrinks when it is not
                // expanded.
                this.OneWayBind(ViewModel, m => m.IsExpanded, v => v.ExpansionArea.Visibility, expanded => expanded ? Visibility.Visible : Visibility.Collapsed).DisposeWith(disposable);
                this.OneWayBind(ViewModel, m => m.MapVM, v => v.MapContainer.ViewModel).DisposeWith(disposable);
            });
        }
    }
}
