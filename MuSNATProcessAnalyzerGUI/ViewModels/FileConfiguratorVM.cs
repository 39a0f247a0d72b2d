/*
 * Exposes expand/collapse state, a manual refresh trigger and two channel views built from one
 * FileConfiguration: a row of visible channels and a table of all channels.
 */
using MuSNATProcessAnalyzerGUI.Models;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using ReactiveUI.Legacy;
using System.Reactive;

namespace MuSNATProcessAnalyzerGUI.ViewModels
{
    public class FileConfiguratorVM : ReactiveObject
    {
        [Reactive] public bool IsExpanded { get; private set; }
        public ReactiveCommand<Unit, bool> ToggleExpansionCommand { get; }

        public ReactiveCommand<Unit, Unit> ForceRefreshCommand { get; }

        public SatelliteChannelSelectorRowVM ActiveChannels { get; }
        public SatelliteChannelSelectorTableVM AllChannels { get; }

        public FileConfiguratorVM(FileConfiguration config)
        {
            // The command's output is the new IsExpanded value after flipping it.
            ToggleExpansionCommand = ReactiveCommand.Create(() => IsExpanded = !IsExpanded);
            ForceRefreshCommand = ReactiveCommand.Create(() =>
            {
                // Pushes a signal into the configuration's ForceRefresh stream.
                config.ForceRefresh.OnNext(Unit.Default);
            });
            // Derived collection over config.Channels, keeping only channels whose IsVisible is
            // true, each wrapped in a button view model.
            ActiveChannels = new SatelliteChannelSelectorRowVM(config.Channels.CreateDerivedCollection(channel => new SatelliteChannelSelectorButtonVM(channel), channel => channel.IsVisible));

            AllChannels = new SatelliteChannelSelectorTableVM(config.Channels);
        }
    }
}
