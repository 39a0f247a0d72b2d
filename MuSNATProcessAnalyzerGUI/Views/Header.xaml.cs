/*
 * Code-behind for a header user control with no logic of its own; its constructor only loads the
 * XAML-defined content.
 */
using System.Reactive;
using System.Windows;
using System.Windows.Controls;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using OxyPlot;
using MuSNATProcessAnalyzerGUI.ViewModels;
using MuSNAT;

namespace MuSNATProcessAnalyzerGUI.Views
{
    /// <summary>
    /// Interaction logic for Header.xaml
    /// </summary>
    public partial class Header : UserControl
    {
        public Header()
        {
            InitializeComponent();
        }
    }
}
