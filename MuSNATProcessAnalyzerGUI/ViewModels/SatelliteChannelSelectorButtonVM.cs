/*
 * Toggle button for one channel, labelled "receiver:satellite" and drawn in the channel's colour.
 * Clicking flips the channel's IsVisible flag.
 */
using MuSNATProcessAnalyzerGUI.Models;
using ReactiveUI;
using System.Windows.Media;

namespace MuSNATProcessAnalyzerGUI.ViewModels
{
	public class SatelliteChannelSelectorButtonVM : ReactiveObject
	{
		public string DisplayName { get; }
		public Color Color { get; }
		public ReactiveCommand<System.Reactive.Unit, System.Reactive.Unit> ClickCommand { get; }

		public SatelliteChannelSelectorButtonVM(SatelliteChannelConfiguration channel)
		{
			DisplayName = $"{channel.ReceiverId}:{channel.SatelliteId}";
			Color = channel.Color;
			ClickCommand = ReactiveCommand.Create(() =>
			{
				channel.IsVisible = !channel.IsVisible;
			});

		}

		/// <summary>
		/// Blank white placeholder whose command does nothing. The table uses it to fill grid cells
		/// that have no channel.
		/// </summary>
		public SatelliteChannelSelectorButtonVM()
		{
			DisplayName = "";
			Color = Colors.White;
			ClickCommand = ReactiveCommand.Create(() => {});

		}

	}
}
