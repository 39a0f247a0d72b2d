/*
 * A control that builds its own GraphAreaVM from the application configuration and, on activation,
 * binds the view model's Graphs to the list and AddGraphCommand to the add button.
 */
using System;
using System.Reactive.Disposables;
using System.Windows.Controls;
using MuSNATProcessAnalyzerGUI.ViewModels;
using ReactiveUI;

namespace MuSNATProcessAnalyzerGUI.Views
{
    /// <summary>
    /// GraphArea.xaml 的交互逻辑
    /// </summary>
    public partial class GraphArea : UserControl, IViewFor<GraphAreaVM>
    {
        /// <summary>
        /// A plain auto-property, set by the constructor or through IViewFor.
        /// </summary>
        public GraphAreaVM ViewModel { get; set; }
        object IViewFor.ViewModel { get => ViewModel; set => ViewModel = (GraphAreaVM)value; }

        public GraphArea()
        {
            // 初始化组件
            InitializeComponent();

            //绑定视图模型
            ViewModel = new GraphAreaVM(AppContext.Configuration);

            // 设置响应式绑定
            this.WhenActivated(d => {
                d(this.OneWayBind(ViewModel, m => m.Graphs, v => v.GraphList.ItemsSource));
                d(this.BindCommand(ViewModel, m=>m.AddGraphCommand, v => v.AddGraphButton));
            });
        }
    }
}
