/*
 * One row of channel buttons, built either around an existing reactive list or from any sequence.
 */
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using ReactiveUI.Legacy;
using System.Collections.Generic;

namespace MuSNATProcessAnalyzerGUI.ViewModels
{
	public class SatelliteChannelSelectorRowVM : ReactiveObject
	{
		public IReadOnlyReactiveList<SatelliteChannelSelectorButtonVM> Buttons { get; }

		public SatelliteChannelSelectorRowVM(IReadOnlyReactiveList<SatelliteChannelSelectorButtonVM> buttons) => Buttons = buttons;
		/// <summary>
		/// The sequence is copied into a new ReactiveList, so later changes to the source do not
		/// reach the row.
		/// </summary>
		public SatelliteChannelSelectorRowVM(IEnumerable<SatelliteChannelSelectorButtonVM> buttons) => Buttons = new ReactiveList<SatelliteChannelSelectorButtonVM>(buttons);
	}
}
