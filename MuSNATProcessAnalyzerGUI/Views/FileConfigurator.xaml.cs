/*
 * Code-behind for a WPF user control that ReactiveUI binds to a FileConfiguratorVM while the
 * control is active. On each activation it ties the view model's expansion flag to both the
 * visibility of the full channel list and the style of the configure button. It also hooks the
 * configure and refresh buttons to view model commands and hands the active and full channel
 * collections to child views. Every binding is added to the activation's disposable set, so it is
 * removed on deactivation and made anew when the control is activated again.
 */
using System;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Windows;
using System.Windows.Controls;

using MuSNATProcessAnalyzerGUI.ViewModels;
using ReactiveUI;

using Button = System.Windows.Controls.Button;

namespace MuSNATProcessAnalyzerGUI.Views
{
    /// <summary>
    /// Interaction logic for FileConfigurator.xaml
    /// </summary>
    public partial class FileConfigurator : UserControl, IViewFor<FileConfiguratorVM>
    {
        #region ViewModel
        /// <summary>
        /// Holding the view model in a dependency property, with a null default, lets WPF see when
        /// it changes; ReactiveUI bindings made below start from this value.
        /// </summary>
        public static readonly DependencyProperty ViewModelProperty =
            DependencyProperty.Register("ViewModel", typeof(FileConfiguratorVM), typeof(FileConfigurator), new PropertyMetadata(null));

        public FileConfiguratorVM ViewModel
        {
            get { return (FileConfiguratorVM)GetValue(ViewModelProperty); }
            set { SetValue(ViewModelProperty, value); }
        }

        /// <summary>
        /// Non-generic IViewFor member used by ReactiveUI; the setter casts, so a non-null object
        /// of another type throws InvalidCastException, while null passes through.
        /// </summary>
        object IViewFor.ViewModel
        {
            get { return ViewModel; }
            set { ViewModel = (FileConfiguratorVM)value; }
        }
        #endregion ViewModel

        #region Constructor
        public FileConfigurator()
        {
            InitializeComponent();

            // Runs on every activation; bindings made here live only until the matching
            // deactivation disposes them.
            this.WhenActivated(disposables =>
            {
                // Toggle expand buttons collection
                this.OneWayBind(
                    this.ViewModel,
                    m => m.IsExpanded,
                    v => v.AllChannels.Visibility,
                    expanded => expanded ? Visibility.Visible : Visibility.Collapsed)
                .DisposeWith(disposables);

                // Both styles are looked up by key in application resources, and FindResource
                // throws if a key is absent; the accent style marks the expanded state.
                this.OneWayBind(
                    this.ViewModel,
                    m => m.IsExpanded,
                    v => v.ConfigureButton.Style,
                    expanded => expanded ? Application.Current.FindResource("MaterialDesignFloatingActionAccentButton") : Application.Current.FindResource("MaterialDesignFloatingActionButton"))
                .DisposeWith(disposables);

                // Bind button commands
                this.BindCommand(
                    ViewModel,
                    vm => vm.ToggleExpansionCommand,
                    v => v.ConfigureButton)
                .DisposeWith(disposables);

                this.BindCommand(
                    ViewModel,
                    vm => vm.ForceRefreshCommand,
                    v => v.ForceRefreshButton)
                .DisposeWith(disposables);

                // Bind channel buttons
                this.OneWayBind(
                    ViewModel,
                    m => m.ActiveChannels,
                    v => v.ActiveChannels.ViewModel)
                .DisposeWith(disposables);

                // Shows the placeholder text only while the active channel collection has zero
                // buttons; any count of one or more collapses it.
                this.OneWayBind(
                    ViewModel,
                    m => m.ActiveChannels.Buttons.Count,
                    v => v.NoChannelsSelectedText.Visibility,
                    channelCount => channelCount > 0 ? Visibility.Collapsed : Visibility.Visible)
                .DisposeWith(disposables);

                // This child view is the one whose visibility follows IsExpanded above.
                this.OneWayBind(
                    ViewModel,
                    m => m.AllChannels,
                    v => v.AllChannels.ViewModel)
                .DisposeWith(disposables);
            });
        }
        #endregion Constructor
    }
}
