/*
 * A WPF control listing heat-map graphs, with buttons to add or delete one. The parent supplies
 * the view model through the ViewModel dependency property. A value-changed handler mirrors it
 * into SpectrumInfoGraphAreaVM and DataContext. ReactiveUI bindings made on activation connect
 * Graphs and AddGraphCommand. Both hookups are only registered in the constructor, so their order
 * there does not matter.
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
    /// SpectrumInfoGraphArea.xaml 的交互逻辑
    /// </summary>
    public partial class SpectrumInfoGraphArea : UserControl, IViewFor<SpectrumInfoGraphAreaVM>
    {
        #region 依赖属性

        /// <summary>
        /// The null default means no view model until the parent sets one.
        /// </summary>
        public static readonly DependencyProperty ViewModelProperty = DependencyProperty.Register(nameof(ViewModel), typeof(SpectrumInfoGraphAreaVM), typeof(SpectrumInfoGraphArea), new PropertyMetadata(null));
        public static readonly DependencyPropertyDescriptor viewModelIsAvailable = DependencyPropertyDescriptor.FromProperty(ViewModelProperty, typeof(SpectrumInfoGraphArea));

        #endregion
        // 视图显示的视图模型随父窗口指定，这个就是根据父窗口指定的对象显示的视图模型
        public SpectrumInfoGraphAreaVM SpectrumInfoGraphAreaVM { get; set; }
        public SpectrumInfoGraphAreaVM ViewModel { get => (SpectrumInfoGraphAreaVM)GetValue(ViewModelProperty); set => SetValue(ViewModelProperty, value); }
        object IViewFor.ViewModel { get => ViewModel; set => ViewModel = (SpectrumInfoGraphAreaVM)value; }

        public SpectrumInfoGraphArea()
        {
            // 初始化组件
            InitializeComponent();

            // 设置响应式绑定
            this.WhenActivated(d =>
            {
                d(this.OneWayBind(ViewModel, m => m.Graphs, v => v.GraphList.ItemsSource));
                d(this.BindCommand(ViewModel, m => m.AddGraphCommand, v => v.AddGraphButton));
            });

            // 视图模型初始化（通过绑定的视图模型初始化）
            viewModelIsAvailable.AddValueChanged(this, (sender, args) =>
            {
                // Keeps DataContext on the view model, so XAML bindings resolve against the same
                // object.
                SpectrumInfoGraphAreaVM = ViewModel;
                this.DataContext = SpectrumInfoGraphAreaVM;
            });
        }

        //删除指定光谱梯级图
        private void DeleteGraphButton_Click(object sender, RoutedEventArgs e)
        {
            // The graph comes from the button's CommandParameter; a non-HeatMapVM value becomes
            // null before DeleteGraph.
            var theGraph = (sender as Button).CommandParameter as HeatMapVM;
            ViewModel.DeleteGraph(theGraph);
        }
    }
}
