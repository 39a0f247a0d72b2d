/*
 * Checks that a change raised through ReactiveUI's RaisePropertyChanged on a LineConfiguration
 * reaches a handler attached through the plain INotifyPropertyChanged interface, with the property
 * name intact.
 */
using System.ComponentModel;
using MuSNATProcessAnalyzerGUI.Models;
using ReactiveUI;
using Xunit;

namespace MuSNAT.Tests
{
    public class LineConfigurationTests
    {
        [Fact]
        public void ABindingThroughINotifyPropertyChangedSeesAReactiveChange()
        {
            var line = new LineConfiguration();
            string changed = null;
            ((INotifyPropertyChanged)line).PropertyChanged += (sender, args) => changed = args.PropertyName;

            // What a [Reactive] setter raises once woven.
            line.RaisePropertyChanged(nameof(LineConfiguration.DisplayName));

            // changed stays null unless the event reached the interface handler.
            Assert.Equal(nameof(LineConfiguration.DisplayName), changed);
        }
    }
}
