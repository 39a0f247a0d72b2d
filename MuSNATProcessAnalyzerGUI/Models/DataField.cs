/*
 * Observable description of one data field: its display name, source table, field name and
 * FieldNameStdDiv name, each raising change notifications through the [Reactive] weaving.
 */
using System.Windows.Controls;
using static MuSNATProcessAnalyzerGUI.Configuration.DataDefinitions;
using ReactiveUI.Fody.Helpers;

namespace MuSNATProcessAnalyzerGUI.Models
{
    public class DataField : ReactiveUI.ReactiveObject
    {
        [Reactive] public string DisplayName { get; set; }
        [Reactive] public SourceTable Table { get; set; }
        [Reactive] public string FieldName { get; set; }
        [Reactive] public string FieldNameStdDiv { get; set; }
    }
}
