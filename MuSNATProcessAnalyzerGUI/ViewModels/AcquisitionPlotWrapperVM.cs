/*
 * Shows the acquisition surface of one satellite/receiver pair from a file. The pairs offered are
 * the file's acquisition channels whose time tag equals the selected acquisition time tag. A
 * DataLoader opened on the file path fetches the surface for the chosen index. Each change of time
 * tag rebuilds the pair list and blanks the plot until Dispose ends the subscription. A load that
 * finishes after a newer pick or time tag change is discarded.
 */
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
	public class AcquisitionPlotWrapperVM : ReactiveUI.ReactiveObject, IDisposable
	{
		#region Fields
		private readonly DataLoader _dataLoader;
		private readonly FileConfiguration _file;
		/// <summary>
		/// Keeps the time tag subscription so that Dispose can detach this wrapper from the shared
		/// FileConfiguration.
		/// </summary>
		private readonly IDisposable _timeTagSubscription;
		#endregion

		public SurfacePlotVM SurfacePlotVM { get; set; }

		[Reactive]
		public List<SatelliteChannelConfiguration> SatRecCombis { get; set; }

		[Reactive]
		public SatelliteChannelConfiguration SelectedSatelliteReceiver { get; set; }

		public AcquisitionPlotWrapperVM(FileConfiguration file)
		{
			SurfacePlotVM = new SurfacePlotVM(SurfacePlotType.Acquistion);
			_file = file;
			_dataLoader = new DataLoader(file.FilePath);

			// This also emits at once, so the list is ready after construction and is rebuilt for
			// each new acquisition time tag, until the graph is deleted.
			_timeTagSubscription = _file.WhenAnyValue(t => t.SelectedAcquisitionTimeTag).Subscribe(UpdateSatRecDataSource);
		}

		public void Dispose() => _timeTagSubscription.Dispose();

		private void UpdateSatRecDataSource(double selectedTimeTag)
		{
			// The time tag must match exactly as a double. Sorting by receiver and then satellite
			// fixes the order that the index passed to LoadAcquisitionPlot refers to.
			var taglist = from t in _file.AcquisitionPlotChannels
						  where t.TimeTag == selectedTimeTag
						  orderby t.ReceiverId, t.SatelliteId
						  select t;

			SatRecCombis = taglist.ToList();
			// A 0x0 surface clears the plot, since the shown surface belonged to the previous time
			// tag.
			SurfacePlotVM.LoadSurfaceData(new SurfaceData { ZValues = new double?[0,0] });
		}

		/// <summary>
		/// sel indexes SatRecCombis as sorted above; a value outside 0..Count-1 makes the list
		/// indexer throw.
		/// </summary>
		public async void LoadAcquisitionPlot(int sel)
		{
			SelectedSatelliteReceiver = SatRecCombis[sel];
			// This local copy is what the staleness check after the await compares against.
			var selection = SelectedSatelliteReceiver;
			SurfacePlotVM.Satellite = selection.SatelliteId;
			SurfacePlotVM.Receiver = selection.ReceiverId;
			SurfacePlotVM.TimeTag = _file.SelectedAcquisitionTimeTag;

			var surface = await _dataLoader.LoadAcquisitionSurfaceData(SelectedSatelliteReceiver, 
				_file.SelectedAcquisitionTimeTag);
			// A load that a newer pick or time tag overtook is dropped.
			if (selection != SelectedSatelliteReceiver || selection.TimeTag != _file.SelectedAcquisitionTimeTag)
				return;
			SurfacePlotVM.LoadSurfaceData(surface);
		}
	}
}
