/*
 * Observable choice of a table and field for one plotted line, identified by KeyName and shown by
 * DisplayName. It also exposes ReactiveObject's change event as an INotifyPropertyChanged event
 * and lets code raise it by property name.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using MuSNATMap.Annotations;
using static MuSNATProcessAnalyzerGUI.Configuration.DataDefinitions;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace MuSNATProcessAnalyzerGUI.Models
{
    public class LineConfiguration : ReactiveUI.ReactiveObject, INotifyPropertyChanged
    {
        [Reactive] public string KeyName { get; set; }
        [Reactive] public SourceTable SelectedTableOption { get; set; }

        [Reactive]
        public string SelectedFieldOption { get; set; }

        [Reactive] public string DisplayName { get; set; }

        /// <summary>
        /// Returns DisplayName, possibly null, so default text display of the object, as in an
        /// unstyled WPF list, shows that name.
        /// </summary>
        public override string ToString()
        {
            return DisplayName;
        }

        /// <summary>
        /// This is the event ReactiveObject raises for the [Reactive] properties, so a binding
        /// through INotifyPropertyChanged sees their changes; OnPropertyChanged raises it too.
        /// </summary>
        public new event PropertyChangedEventHandler PropertyChanged
        {
            add => base.PropertyChanged += value;
            remove => base.PropertyChanged -= value;
        }

        /// <summary>
        /// CallerMemberName fills in the calling property's name when none is passed.
        /// </summary>
        [NotifyPropertyChangedInvocator]
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            this.RaisePropertyChanged(propertyName);
        }
    }
}
