/*
 * Shows a surface plot view model in a window of its own. The window is its own DataContext, so
 * its XAML reaches the plot through SurfacePlotVm and the heading text through SurfaceTitle. Each
 * setter raises PropertyChanged so that those bindings refresh after assignment.
 */
using SurfacePlot.ViewModels;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;

namespace SurfacePlot
{
    /// <summary>
    /// Interaction logic for SurfaceFullscreenView.xaml
    /// </summary>
    public partial class SurfaceFullscreenView : Window, INotifyPropertyChanged
    {
        private SurfacePlotVM surfacePlotVM;
        private string surfaceTitle;

        public SurfacePlotVM SurfacePlotVm
        {
            get
            {
                return surfacePlotVM;
            }

            set
            {
                surfacePlotVM = value;
                OnPropertyChanged("SurfacePlotVm");
            }
        }

        public string SurfaceTitle
        {
            get
            {
                return surfaceTitle;
            }

            set
            {
                surfaceTitle = value;
                OnPropertyChanged("SurfaceTitle");
            }
        }

        public SurfaceFullscreenView(SurfacePlotVM surfacePlotVM)
        {
            InitializeComponent();
            // The DataContext is set before the two properties are assigned, so their change
            // notifications reach bindings that already point at this window.
            DataContext = this;
            // The title is the view model's Type, which holds the name of its SurfacePlotType.
            SurfaceTitle = surfacePlotVM.Type;
            SurfacePlotVm = surfacePlotVM;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
