/*
 * A WPF control that shows acquisition graphs in two lists, one for the even set and one for the
 * odd set, and lets the user add a graph, delete one or show one full screen. The parent sets the
 * view model through the ViewModel dependency property. A value-changed handler then copies it
 * into AcquisitionGraphAreaVM and DataContext. On activation, ReactiveUI bindings feed both lists
 * and the add button. The click handlers read the graph from the clicked button's CommandParameter
 * and pass it to the view model.
 */
using System.ComponentModel;
using System.Reactive.Disposables;
using System.Windows;
using System.Windows.Controls;
using MuSNATProcessAnalyzerGUI.ViewModels;
using ReactiveUI;

namespace MuSNATProcessAnalyzerGUI.Views
{
    /// <summary>
    /// AcquisitionGraphArea.xaml 的交互逻辑
    /// </summary>
    public partial class AcquisitionGraphArea : UserControl, IViewFor<AcquisitionGraphAreaVM>
    {
        #region 依赖属性
        public static readonly DependencyProperty ViewModelProperty = DependencyProperty.Register(nameof(ViewModel), typeof(AcquisitionGraphAreaVM), typeof(AcquisitionGraphArea), new PropertyMetadata(null));
        /// <summary>
        /// Shared descriptor that the constructor uses to subscribe to ViewModel changes on each
        /// instance.
        /// </summary>
        public static readonly DependencyPropertyDescriptor viewModelIsAvailable = DependencyPropertyDescriptor.FromProperty(ViewModelProperty, typeof(AcquisitionGraphArea));
        #endregion

        // 视图显示的视图模型随父窗口指定，这个就是根据父窗口指定的对象显示的视图模型
        public AcquisitionGraphAreaVM AcquisitionGraphAreaVM { get; set; }
        public AcquisitionGraphAreaVM ViewModel { get => (AcquisitionGraphAreaVM)GetValue(ViewModelProperty); set => SetValue(ViewModelProperty, value); }
        object IViewFor.ViewModel { get => ViewModel; set => ViewModel = (AcquisitionGraphAreaVM)value; }

        public AcquisitionGraphArea()
        {
            // 初始化组件
            InitializeComponent();

            // 视图模型初始化（通过绑定的视图模型初始化）
            viewModelIsAvailable.AddValueChanged(this, (sender, args) =>
            {
                // Runs each time the parent assigns a new view model, so DataContext always
                // follows the latest one.
                AcquisitionGraphAreaVM = ViewModel;
                this.DataContext = AcquisitionGraphAreaVM;
            });

            // 设置响应式绑定
            this.WhenActivated(d =>
            {
                // Each binding is handed to d so it is disposed when the view deactivates.
                d(this.OneWayBind(ViewModel, m => m.Graphs_Even, v => v.GraphList_Even.ItemsSource)); // 更新采集图集
                d(this.OneWayBind(ViewModel, m => m.Graphs_Odd, v => v.GraphList_Odd.ItemsSource)); // 更新采集图集
                d(this.BindCommand(ViewModel, m => m.AddGraphCommand, v => v.AddGraphButton)); // 添加采集图
            });
        }

        //删除指定采集图
        private void DeleteGraphButton_Click(object sender, RoutedEventArgs e)
        {
            // The button's CommandParameter carries the graph item; if it is not an
            // AcquisitionPlotWrapperVM, null is passed on.
            var theGraph = (sender as Button).CommandParameter as AcquisitionPlotWrapperVM;
            ViewModel.DeleteGraph(theGraph);
        }

        //全屏显示指定采集图
        private void FullscreenToggleButton_Click(object sender, RoutedEventArgs e)
        {
            var theGraph = (sender as Button).CommandParameter as AcquisitionPlotWrapperVM;
            // Same lookup as delete, but the view model switches the chosen graph to the
            // full-screen view.
            ViewModel.LoadFullscreenView(theGraph);
        }
    }
}
