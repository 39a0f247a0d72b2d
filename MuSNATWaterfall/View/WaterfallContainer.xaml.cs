using System.Windows;
using System.Windows.Controls;
using MuSNATWaterfall.ViewModels;

namespace MuSNATWaterfall.View
{
    /// <summary>
    /// Shows the spectrum chart of its view model. The plot view is bound to StreamGraphModel, so
    /// every chart the view model builds replaces the one shown.
    /// </summary>
    public partial class WaterfallContainer : UserControl
    {
        public static readonly DependencyProperty ViewModelProperty =
            DependencyProperty.Register(nameof(ViewModel), typeof(HeatMapContainerVM), typeof(WaterfallContainer), new PropertyMetadata(null));

        public HeatMapContainerVM ViewModel
        {
            get => (HeatMapContainerVM)GetValue(ViewModelProperty);
            set => SetValue(ViewModelProperty, value);
        }

        public WaterfallContainer()
        {
            InitializeComponent();
        }
    }
}
