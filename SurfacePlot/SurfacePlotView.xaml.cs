using System.Windows;
using System.Windows.Controls;
using SurfacePlot.ViewModels;

namespace SurfacePlot
{
    /// <summary>
    /// Shows the lights and plot model of its view model in a 3D viewport; both are bound, so each
    /// model the view model builds replaces the one shown.
    /// </summary>
    public partial class SurfacePlotView : UserControl
    {
        public static readonly DependencyProperty ViewModelProperty =
            DependencyProperty.Register(nameof(ViewModel), typeof(SurfacePlotVM), typeof(SurfacePlotView), new PropertyMetadata(null));

        public SurfacePlotVM ViewModel
        {
            get => (SurfacePlotVM)GetValue(ViewModelProperty);
            set => SetValue(ViewModelProperty, value);
        }

        public SurfacePlotView()
        {
            InitializeComponent();
        }
    }
}
