/*
 * Code-behind for the file picker: it creates its own FileSelectorVM from the application-wide
 * configuration and, while the control is active, binds the select-file button, the list of
 * available paths and the selected path to it.
 */
using MuSNATProcessAnalyzerGUI.ViewModels;
using MuSNATProcessAnalyzerGUI.Models;
using System;
using System.Linq;
using System.Windows.Controls;
using System.Windows;
using ReactiveUI;
using ReactiveUI.Legacy;
using System.Reactive.Disposables;

namespace MuSNATProcessAnalyzerGUI.Views
{
    /// <summary>
    /// Interaction logic for FileSelector.xaml
    /// </summary>
    public partial class FileSelector : UserControl, IViewFor<FileSelectorVM>
    {
        public FileSelectorVM ViewModel { get; set; }

        object IViewFor.ViewModel { get => ViewModel; set => ViewModel = (FileSelectorVM)value; }

        public FileSelector()
        {
            InitializeComponent();
            ViewModel = new FileSelectorVM(AppContext.Configuration);

            // Bindings are created on activation and disposed on deactivation through the
            // disposables set.
            this.WhenActivated(disposables =>
            {
                this.BindCommand(ViewModel,
                    m => m.SelectNewFileCommand,
                    v => v.SelectNewFileButton).DisposeWith(disposables);

                this.OneWayBind(ViewModel,
                    m => m.AvailableFilePaths,
                    v => v.FilePathsCombo.ItemsSource).DisposeWith(disposables);

                // Ties the combo's enabled state to how many paths are available.
                this.OneWayBind(ViewModel,
                    m => m.AvailableFilePaths.Count,
                    v => v.FilePathsCombo.IsEnabled).DisposeWith(disposables);

                // Two-way: picking an item updates SelectedFilePath, and setting it from the view
                // model moves the combo selection.
                this.Bind(ViewModel,
                    m => m.SelectedFilePath,
                    v => v.FilePathsCombo.SelectedItem).DisposeWith(disposables);
            });
        }
    }
}
