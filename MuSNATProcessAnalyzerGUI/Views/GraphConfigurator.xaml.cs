/*
 * Wires the graph configuration panel's controls to a GraphConfiguratorVM using ReactiveUI
 * bindings that are created when the control activates. The view model's expander state controls
 * whether the expansion and line areas are shown, and it also swaps the configure button's style.
 * The source table, field, line, standard deviation and post-processing options stay in sync in
 * both directions. Each button runs a command on the view model. All bindings are returned as
 * disposables from WhenActivated, so they live only while the control is active.
 */
using MuSNATProcessAnalyzerGUI.ViewModels;
using MuSNATProcessAnalyzerGUI.Configuration;
using static MuSNATProcessAnalyzerGUI.Configuration.DataDefinitions;
using System;
using System.Reactive;
using System.Windows;
using System.Windows.Controls;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace MuSNATProcessAnalyzerGUI.Views
{
    /// <summary>
    /// Interaction logic for GraphConfigurator.xaml
    /// </summary>
    public partial class GraphConfigurator : UserControl, IViewFor<GraphConfiguratorVM>
    {
        /// <summary>
        /// This is a plain property rather than a dependency property, so setting it raises no WPF
        /// change notification.
        /// </summary>
        public GraphConfiguratorVM ViewModel { get; set; }

        /// <summary>
        /// This is the non-generic IViewFor member that ReactiveUI uses. Its setter casts, so a
        /// non-null value of any other type throws InvalidCastException.
        /// </summary>
        object IViewFor.ViewModel
        {
            get { return ViewModel; }
            set { ViewModel = (GraphConfiguratorVM)value; }
        }

        public GraphConfigurator()
        {
            // This loads the XAML so that the named controls referenced in the bindings below,
            // such as ConfigureButton and LineComboBox, exist.
            InitializeComponent();

            // Bind syncs both ways, while OneWayBind only pushes from the view model to the view.
            // When Expander.IsExpanded is false, ExpansionArea and LineArea collapse and free
            // their layout space. The WithStdDiv and PostProcessorButtons controls use Hidden
            // instead, so they keep their space. The button style comes from
            // Application.Current.FindResource, which throws if the named MaterialDesign style is
            // not present in the application resources.
            this.WhenActivated(() => new IDisposable[]
            {
                this.OneWayBind(ViewModel, m => m.Expander.IsExpanded, v => v.ExpansionArea.Visibility, expanded => expanded ? Visibility.Visible : Visibility.Collapsed),
                this.OneWayBind(ViewModel, m => m.Expander.IsExpanded, v => v.LineArea.Visibility, expanded => expanded ? Visibility.Visible : Visibility.Collapsed),

                this.OneWayBind(ViewModel, m => m.Expander.IsExpanded, v => v.ConfigureButton.Style, expanded => expanded ? Application.Current.FindResource("MaterialDesignFloatingActionAccentButton") : Application.Current.FindResource("MaterialDesignFloatingActionButton")),
                this.OneWayBind(ViewModel, m => m.Expander.IsExpanded, v => v.ConfigureButton.IsPressed),

                this.BindCommand(ViewModel, m => m.Expander.ToggleExpansionCommand, v => v.ConfigureButton),

                // Bind the Source Field Selector
                this.OneWayBind(ViewModel, m => m.SourceFieldSelector.TableOptions, v => v.SourceTableComboBox.ItemsSource),
                this.OneWayBind(ViewModel, m => m.SourceFieldSelector.FieldOptions, v => v.SourceFieldComboBox.ItemsSource),
                this.Bind(ViewModel, m => m.SourceFieldSelector.SelectedSourceTable, v => v.SourceTableComboBox.SelectedItem),
                this.Bind(ViewModel, m => m.SourceFieldSelector.SelectedSourceField, v => v.SourceFieldComboBox.SelectedItem),

                this.OneWayBind(ViewModel, m => m.SourceFieldSelector.ShowStdDivOption, v => v.WithStdDiv.Visibility, show => show ? Visibility.Visible : Visibility.Hidden),
                this.Bind(ViewModel, m => m.SourceFieldSelector.EnableStdDivOption, v => v.WithStdDiv.IsChecked),

                // More source field selector stuff
                this.OneWayBind(ViewModel, m => m.SourceFieldSelector.Lines, v => v.LineComboBox.ItemsSource),
                this.Bind(ViewModel, m => m.SourceFieldSelector.SelectedLineIndex, v => v.LineComboBox.SelectedIndex),

                this.BindCommand(ViewModel, m => m.SourceFieldSelector.AddLineCommand, v => v.AddLineButton),
                this.BindCommand(ViewModel, m => m.SourceFieldSelector.RemoveLineCommand, v => v.RemoveLineButton),
                this.BindCommand(ViewModel, m => m.SourceFieldSelector.ClearAnnotationsCommand, v => v.ClearAnnotationsButton),

                this.BindCommand(ViewModel, m => m.DeleteGraphCommand, v => v.DeleteButton),

                // Post Processing
                this.OneWayBind(ViewModel, m => m.PostProcessor.Enabled, v => v.PostProcessorButtons.Visibility, show => show ? Visibility.Visible : Visibility.Hidden ),
                this.Bind(ViewModel, m => m.PostProcessor.ShowTrend, v => v.ShowTrend.IsChecked),
                this.Bind(ViewModel, m => m.PostProcessor.SubtractTrend, v => v.SubtractTrend.IsChecked),
                this.Bind(ViewModel, m => m.PostProcessor.SubtractAverage, v => v.SubtractAverage.IsChecked)
            });
        }
    }
}
