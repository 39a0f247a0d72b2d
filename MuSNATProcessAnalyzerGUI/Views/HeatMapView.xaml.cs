/*
 * Shows a heat map for a chosen stream number. Radio buttons switch it between a waterfall
 * spectrum and other stream graph types. A value-changed listener copies the ViewModel dependency
 * property into HeatMapVM and the DataContext. Selection and radio handlers then call that view
 * model's loaders using the current stream number and display type.
 */
using System;
using System.ComponentModel;
using System.Reactive;
using System.Windows;
using System.Windows.Controls;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using MuSNATProcessAnalyzerGUI.ViewModels;

namespace MuSNATProcessAnalyzerGUI.Views
{
	/// <summary>
	/// Interaction logic for HeatMapView.xaml
	/// </summary>
	public partial class HeatMapView : UserControl, IViewFor<HeatMapVM>
	{

		/// <summary>
		/// Registering this as a dependency property, with a null default, is what lets
		/// viewModelIsAvailable observe when a view model is assigned.
		/// </summary>
		public static readonly DependencyProperty ViewModelProperty =
			DependencyProperty.Register("ViewModel", typeof(HeatMapVM), typeof(HeatMapView), new PropertyMetadata(null));


		public HeatMapVM ViewModel
		{
			get { return (HeatMapVM)GetValue(ViewModelProperty); }
			set { SetValue(ViewModelProperty, value); }
		}

		public HeatMapVM HeatMapVM { get; set; }

		object IViewFor.ViewModel
		{
			get { return ViewModel; }
			set { ViewModel = (HeatMapVM)value; }
		}
		/// <summary>
		/// This is one static descriptor shared by every instance. Each constructor call subscribes
		/// its own instance through AddValueChanged.
		/// </summary>
		public static readonly DependencyPropertyDescriptor viewModelIsAvailable =
			DependencyPropertyDescriptor.FromProperty(HeatMapView.ViewModelProperty, typeof(HeatMapView));

		public HeatMapView()
		{
			InitializeComponent();

			// The view starts in waterfall mode.
			SelectedType = "Waterfall";
			WFP.IsChecked = true;

			viewModelIsAvailable.AddValueChanged(this, (sender, args) =>
			{
				HeatMapVM = ViewModel;
				this.DataContext = HeatMapVM;
			});


			// Bind UI Components to ViewModel
			this.WhenActivated(() => new IDisposable[]
			{
				// waterfall container
				this.OneWayBind(this.ViewModel, vm => vm.HeatMapViewVM, v => v.HeatMapContainer.ViewModel)
			});
		}
		public string SelectedType { get; set; }
		private void ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			// A missing selection becomes -1, and only non-negative stream numbers trigger a load.
			// For example, selecting 3 in waterfall mode calls LoadSpectrumData(3).
			int selectedStreamNmr = streamNmr.SelectedItem == null ? -1 : (int)streamNmr.SelectedItem;
			if (selectedStreamNmr > -1)
			{
				if (SelectedType.Equals("Waterfall"))
				{
					HeatMapVM.LoadSpectrumData(selectedStreamNmr);
				}
				else
				{
					HeatMapVM.LoadStreamGraphData(selectedStreamNmr, SelectedType);
				}
			}
        }

		private void DisplayType_Checked(object sender, RoutedEventArgs e)
		{
			int selectedStreamNmr = streamNmr.SelectedItem == null ? -1 : (int)streamNmr.SelectedItem;
			RadioButton rb = sender as RadioButton;
			// The radio button's Content text becomes the display type. The exact, case-sensitive
			// text "Waterfall" picks LoadSpectrumData, and any other text is passed to
			// LoadStreamGraphData as the graph type.
			if (rb.IsChecked.Value == true)
			{
				SelectedType = rb.Content.ToString();
				if (selectedStreamNmr > -1)
				{
					if (SelectedType.Equals("Waterfall"))
					{
						HeatMapVM.LoadSpectrumData(selectedStreamNmr);
					}
					else
					{
						HeatMapVM.LoadStreamGraphData(selectedStreamNmr, SelectedType);
					}
				}
			}
		}
	}
}
