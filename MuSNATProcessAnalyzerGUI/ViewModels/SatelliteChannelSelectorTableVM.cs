/*
 * Lays channels out as a grid, with one row per satellite id and one column per receiver id from
 * the lowest to the highest. Rows is rebuilt from scratch on each Changed notification from the
 * channel list. Rows follow the order in which satellite ids first appear.
 */
using MuSNATProcessAnalyzerGUI.Models;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using ReactiveUI.Legacy;
using System;
using System.Collections.Generic;
using System.Linq;

namespace MuSNATProcessAnalyzerGUI.ViewModels
{
	public class SatelliteChannelSelectorTableVM : ReactiveObject
	{
		[Reactive]
		public IList<SatelliteChannelSelectorRowVM> Rows { get; private set; }

		public SatelliteChannelSelectorTableVM(IReactiveList<SatelliteChannelConfiguration> channels)
		{
			void Update()
			{
				// With no channels both are 0 and there are no rows.
				var minId = channels.Select(c => c.ReceiverId).DefaultIfEmpty().Min();
				var maxId = channels.Select(c => c.ReceiverId).DefaultIfEmpty().Max();

				Rows = channels
					.GroupBy(c => c.SatelliteId)
					.Select(g =>
					{
						var key = g.Key;
						var group = g.ToList();

						var buttons = new List<SatelliteChannelSelectorButtonVM>();
						// Each row gets the full receiver range. For example, receivers 1 and 3
						// give three buttons per row, and the middle one is a placeholder where no
						// receiver-2 channel exists.
						for (int receiverId = minId; receiverId <= maxId; receiverId++)
						{
							// Two channels with the same satellite and receiver ids make
							// SingleOrDefault throw.
							var channel = group.SingleOrDefault(c => c.ReceiverId == receiverId);

							if (channel != null)
								buttons.Add(new SatelliteChannelSelectorButtonVM(channel));
							else
								buttons.Add(new SatelliteChannelSelectorButtonVM());
						}

						return new SatelliteChannelSelectorRowVM(buttons);
					})
					.ToList();
			}


			Update();

			channels
				.Changed
				.Subscribe(_ => Update());

		}
	}
}
