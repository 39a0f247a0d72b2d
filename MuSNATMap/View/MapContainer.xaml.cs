using System.Windows;
using System.Windows.Controls;
using MuSNATMap.ViewModels;

namespace MuSNATMap.View
{
    /// <summary>
    /// Shows the map of its view model; the plot view is bound to the view model's PlotModel.
    /// </summary>
    public partial class MapContainer : UserControl
    {
        public static readonly DependencyProperty ViewModelProperty =
            DependencyProperty.Register(nameof(ViewModel), typeof(MapContainerVM), typeof(MapContainer), new PropertyMetadata(null));

        public MapContainerVM ViewModel
        {
            get => (MapContainerVM)GetValue(ViewModelProperty);
            set => SetValue(ViewModelProperty, value);
        }

        public MapContainer()
        {
            InitializeComponent();
        }
    }
}
