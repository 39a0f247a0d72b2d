using System;
using MuSNATProcessAnalyzerGUI.Configuration;
using MuSNATProcessAnalyzerGUI.Models;
using DynamicData;
using ReactiveUI;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using ReactiveUI.Fody.Helpers;
using static MuSNATProcessAnalyzerGUI.Configuration.DataDefinitions;

namespace MuSNATProcessAnalyzerGUI.ViewModels
{
    /// <summary>
    /// An UI model holding properties to manage the Open/Close state of a control's details
    /// It also is capable of responding to a command when the user click toggles the current value
    /// </summary>
    public class Expander : ReactiveObject
    {
        /// <summary>
        /// Flag representing the current display state of the control
        /// </summary>
        [Reactive]
        public bool IsExpanded { get; private set; }

        /// <summary>
        /// Command registered to toggle the display state of the control
        /// </summary>
        public ReactiveCommand<Unit, Unit> ToggleExpansionCommand => ReactiveCommand.Create(ToggleExpansion);
        private void ToggleExpansion() { IsExpanded = !IsExpanded; }

        public Expander()
        {
            // Details start open.
            IsExpanded = true;
        }
    }

    /// <summary>
    /// A class to manage a ComboBox item list consisting of similar options
    /// </summary>
    public class SourceFieldSelector : ReactiveObject
    {
        /// <summary>
        /// This is called SourceTable but actually holds the Display(not expander) -> Channel -> DetectorBoard 
        /// which eventually are chosen to define the source table
        /// run time null exception when changing this to a local property
        /// </summary>
        /// <value>The table options.</value>
        public readonly SourceTable[] TableOptions = (SourceTable[])System.Enum.GetValues(typeof(SourceTable));
        private readonly GraphConfiguration _graphConfiguration;

        /// <summary>
        /// Manages the selected Source Field state between this objects ViewModel, and the backing GraphConfiguration.
        /// The following semantics are used to determine how the value of this property influences the state of the View Model.
        /// entry -> _graphConfiguration.SourceFields (an observable property)
        /// value -> _graphConfiguration.SourceFields.Last (in a pubsub interface natural order)
        /// </summary>
        private DataField CurrentDataField
        {
            // The selector always edits the last entry of YSources. The result is null when the
            // list is empty.
            get => _graphConfiguration.YSources.Items.LastOrDefault();
            set
            {
                int n = _graphConfiguration.YSources.Items.Count();
                // Overwrite the last entry rather than append, so changing the combo boxes edits
                // the current line. Only the empty list gets a new entry.
                if (n == 0)
                {
                    _graphConfiguration.YSources.Add(value);
                }
                else
                {
                    _graphConfiguration.YSources.ReplaceAt(n - 1, value);
                }
                
            }
        }

        private readonly GraphVM _graphVM;
        /// <summary>
        /// Array of string holding the display name of the options available to the user in the field selection ComboBox
        /// </summary>
        [Reactive] public string[] FieldOptions { get; private set; }
        
        /// <summary>
        /// The user selected value from the selection ComboBox
        /// </summary>
        [Reactive] public SourceTable SelectedSourceTable { get; set; }

        /// <summary>
        /// The user selected value from the selection ComboBox
        /// </summary>
        [Reactive] public string SelectedSourceField { get; set; }

        /// <summary>
        /// Flags if the selected source field has a standard deviation field.
        /// </summary>
        /// <value><c>true</c> if show std div option; otherwise, <c>false</c>.</value>
        [Reactive] public bool ShowStdDivOption { get; private set; }

        /// <summary>
        /// Flags if the standard deviation field is included in the selected data field.
        /// </summary>
        [Reactive] public bool EnableStdDivOption { get; set; }

        /// <summary>
        /// Holds the textual data displayed in the list of selected fields the user has configured.
        /// Used by binding with: &lt;ComboBox ItemsSource="{Binding Lines}".../>
        /// </summary>
        [Reactive] public IList<string> Lines { get; private set; }

        /// <summary>
        /// Holds the selected index of the ComboBox used to show a list of the selected fields.
        /// bound by: &lt;ComboBox SelectedIndex="{Binding SelectedLineIndex}" ... />
        /// </summary>
        [Reactive] public int SelectedLineIndex { get; set; }

        /// <summary>
        /// Command registered to add the user selected value from the selection ComboBox to the <see cref="Lines"/> Display.
        /// </summary>
        public ReactiveCommand<Unit, Unit> AddLineCommand => ReactiveCommand.Create(AddLine);

        /// <summary>
        /// Command registered to remove the user selected value from the <see cref="Lines"/> Display
        /// </summary>
        public ReactiveCommand<Unit, Unit> RemoveLineCommand => ReactiveCommand.Create(RemoveLine);

        /// <summary>
        /// Command registered to clear all annotations from the plotmodel
        /// </summary>
        public ReactiveCommand<Unit, Unit> ClearAnnotationsCommand => ReactiveCommand.Create(ClearAnnotations);

        public SourceFieldSelector(GraphConfiguration graphConfiguration, GraphVM graphVM)
        {
            EnableStdDivOption = true;
            _graphConfiguration = graphConfiguration;
            _graphVM = graphVM;

            // Every YSources change, including those made by this class, re-runs RefreshSources
            // without resetting the selected field.
            _graphConfiguration.YSources.AsObservableList().Connect()
                .Do(_ => OnYSourcesChanged())
                .Subscribe();

            // These emit their current values on subscription. Construction thus picks the first
            // field of the default table and writes it into the last YSources entry, adding one if
            // empty.
            this.WhenAnyValue(x => x.SelectedSourceTable)
                .Do(_ => OnSourceTableChanged())
                .Subscribe();
            this.WhenAnyValue(x => x.SelectedSourceField)
                .Do(_ => OnSourceFieldChanged())
                .Subscribe();
            this.WhenAnyValue(x => x.EnableStdDivOption)
                .Do(_ => OnSourceFieldChanged())
                .Subscribe();
        }

        private void OnYSourcesChanged()
        {
            RefreshSources(isTableChange: false);
        }

        private void OnSourceTableChanged()
        {
            RefreshSources(isTableChange: true);
        }

        private void OnSourceFieldChanged()
        {
            // No field is selected when no field of the table has the locked unit; the lines stay
            // as they are until a field is picked.
            if (SelectedSourceField == null) return;
            // DisplayName is the table name, so lines read "table / field".
            var field = new DataField
            {
                DisplayName = SelectedSourceTable.ToString(),
                Table = SelectedSourceTable,
                FieldName = SelectedSourceField,
                FieldNameStdDiv = EnableStdDivOption ? DataDefinitions.GetStdDivField(SelectedSourceField) : null
            };
            // EnableStdDivOption stays true only if it was on and the field has a std-dev
            // counterpart. After a field without one turns it off, a later field with one keeps it
            // off until the user re-enables it. Setting it re-enters this method once; the second
            // pass yields equal values and stops.
            ShowStdDivOption = DataDefinitions.GetStdDivField(SelectedSourceField) != null;
            EnableStdDivOption = field.FieldNameStdDiv != null;
            CurrentDataField = field;
        }

        private static string DataFieldToDescription(DataField dataField) => $"{dataField.DisplayName} / {dataField.FieldName}";

        /// <summary>
        ///  Adds the user selected item from the ComboBox directly above to the list of items below.
        /// </summary>
        private void AddLine()
        {
            // Appends the same instance as the current last entry. Example: [A] becomes [A, A],
            // and a following field change replaces only the last, giving [A, B].
            _graphConfiguration.YSources.Add(CurrentDataField);
            SelectedLineIndex = _graphConfiguration.YSources.Items.Count();
            RefreshSources(false);
            UpdateLines();
        }

        /// <summary>
        /// Removes the currently selected item from the list of items
        /// </summary>
        private void RemoveLine()
        {
            // -1 means no line is selected, which is always the case when Lines is empty.
            if (SelectedLineIndex < 0) return;
            // The index maps onto YSources because Lines is built from YSources in the same order.
            _graphConfiguration.YSources.RemoveAt(SelectedLineIndex);
            RefreshSources(false);
            UpdateLines();
        }

        private void ClearAnnotations()
        {
            // InvalidatePlot(true) makes the view redraw without the removed annotations.
            _graphVM.PlotModel.Annotations.Clear();
            _graphVM.PlotModel.InvalidatePlot(true);
        }

        private void UpdateLines()
        {
            // Without a locked unit no lines are listed and SelectedLineIndex becomes -1, so
            // RemoveLine does nothing.
            Lines = _graphConfiguration.UnitIsLocked 
                ? _graphConfiguration.YSources.Items.Select(DataFieldToDescription).ToList()
                : new List<string>();
            SelectedLineIndex = Lines.Count - 1; // make the last item selected.
        }

        /// <summary>
        /// This function handles all of the logic involved in determining the options applicable to the UI elements the user configures the source fields with.
        /// </summary>
        private void RefreshSources(bool isTableChange = false)
        {
            // Notifications are held until the block ends. Listeners therefore see FieldOptions
            // once, already filtered, before the new SelectedSourceField.
            using (DelayChangeNotifications())
            {
                FieldOptions = DataDefinitions.GetAvailableFields(SelectedSourceTable);
                
                if (_graphConfiguration.UnitIsLocked)
                {
                    var unit = _graphConfiguration.Unit;

                    // If no field of the table has the locked unit, FieldOptions is empty and no
                    // field is selected below.
                    FieldOptions = FieldOptions.Where(fieldName => DataDefinitions.GetUnit(fieldName) == unit).ToArray();
                }
                
                // A table change always resets to the first option. Other refreshes keep the
                // chosen field unless none is set.
                if (SelectedSourceField == null | isTableChange) SelectedSourceField = FieldOptions.FirstOrDefault();
            }
        }
    }
}
