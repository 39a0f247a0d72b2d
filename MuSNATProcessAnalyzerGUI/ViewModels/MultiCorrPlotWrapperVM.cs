/*
 * Shows the multi-correlation surface of one satellite/receiver pair from a file. The pair list is
 * filtered by the selected multi-correlation time tag, and each tag change rebuilds it and blanks
 * the plot until Dispose. A load takes the pair's index, a type string and a channel type, with
 * "Data" sent as 0 and anything else as 1. Results overtaken by a newer pick or tag are dropped.
 * An empty result leaves the plot as it was and sets DataIsChecked back to true.
 */
using MuSNAT.DataModel.Models;
using MuSNATProcessAnalyzerGUI.Models;
using MuSNATProcessAnalyzerGUI.Services;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using SurfacePlot;
using SurfacePlot.Helpers;
using SurfacePlot.ViewModels;
using System;
using System.Collections.Generic;
using System.Linq;

namespace MuSNATProcessAnalyzerGUI.ViewModels
{
	public class MultiCorrPlotWrapperVM : ReactiveUI.ReactiveObject, IDisposable
	{
		#region Fields
		private readonly DataLoader _dataLoader;
		private readonly FileConfiguration _file;
		private readonly IDisposable _timeTagSubscription;
		/// <summary>
		/// Shared by all instances and by the static RandomString.
		/// </summary>
		private static readonly Random random = new Random();
		#endregion

		public SurfacePlotVM SurfacePlotVM { get; set; }

		[Reactive]
		public List<SatelliteChannelConfiguration> SatRecCombis { get; set; }

		[Reactive]
		public SatelliteChannelConfiguration SelectedSatelliteReceiver { get; set; }

		[Reactive]
		public string RandomGroupNameType { get; set; }

		[Reactive]
		public string RandomGroupNameChannel { get; set; }

		[Reactive]
		public bool DataIsChecked { get; set; }

		public MultiCorrPlotWrapperVM(FileConfiguration file)
		{
			SurfacePlotVM = new SurfacePlotVM(SurfacePlotType.MultiCorrelation);
			_file = file;
			_dataLoader = new DataLoader(file.FilePath);
			this.RandomGroupNameType = RandomString(20);
			// The channel name is the type name plus "1", so the two group names of one instance
			// always differ.
			this.RandomGroupNameChannel = this.RandomGroupNameType + "1";
			DataIsChecked = true;

			// WhenAnyValue emits the current time tag immediately, so SatRecCombis is filled
			// during construction, and it follows the time tag until the graph is deleted.
			_timeTagSubscription = _file.WhenAnyValue(t => t.SelectedMultiCorrTimeTag).Subscribe(UpdateSatRecDataSource);
		}

		public void Dispose() => _timeTagSubscription.Dispose();

		private void UpdateSatRecDataSource(double selectedTimeTag)
		{
			// Exact double match on the time tag; the receiver-then-satellite order is what sel in
			// LoadMultiCorrPlot indexes.
			var taglist = from t in _file.MultiCorrPlotChannels
						  where t.TimeTag == selectedTimeTag
						  orderby t.ReceiverId, t.SatelliteId
						  select t;

			SatRecCombis = taglist.ToList();
			// A 0x0 surface blanks the plot because the old surface belonged to the previous time
			// tag.
			SurfacePlotVM.LoadSurfaceData(new SurfaceData { ZValues = new double?[0, 0] });
		}

		public static string RandomString(int length)
		{
			return new string(Enumerable.Repeat("ABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789", length)
				.Select(s => s[random.Next(s.Length)]).ToArray());
		}

		/// <summary>
		/// sel must lie in 0..SatRecCombis.Count-1, or the list indexer throws.
		/// </summary>
		public async void LoadMultiCorrPlot(int sel, string type, string channelType)
		{
			SelectedSatelliteReceiver = SatRecCombis[sel];
			var selection = SelectedSatelliteReceiver;
			SurfacePlotVM.Satellite = selection.SatelliteId;
			SurfacePlotVM.Receiver = selection.ReceiverId;
			SurfacePlotVM.TimeTag = _file.SelectedMultiCorrTimeTag;
			var surface = await _dataLoader.LoadMultiCorrSurfaceData(SelectedSatelliteReceiver,
				_file.SelectedMultiCorrTimeTag, type, channelType.Equals("Data") ? 0 : 1);
			// A load that a newer pick or time tag overtook is dropped.
			if (selection != SelectedSatelliteReceiver || selection.TimeTag != _file.SelectedMultiCorrTimeTag)
				return;

			// ZValues.Length counts all elements, so a surface with either dimension zero counts
			// as empty.
			if (surface.ZValues.Length <= 0)
			{
				// Restores DataIsChecked to its constructor value of true; the surface is not
				// loaded, so the plot keeps whatever it showed.
				DataIsChecked = true;
				return;
			}
			
			SurfacePlotVM.LoadSurfaceData(surface);
		}
	}
}
