/*
 * Links a map container to one FileConfiguration. It loads epoch and auxiliary pins and keeps the
 * map's time window in line with the file's selected time tag range. It writes points and lines
 * picked on the map back into the file's selection properties. A command toggles IsExpanded.
 */
using MuSNATMap.ViewModels;
using MuSNATProcessAnalyzerGUI.Models;
using MuSNATProcessAnalyzerGUI.Services;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using System;
using System.Reactive;
using System.Windows.Media;

namespace MuSNATProcessAnalyzerGUI.ViewModels
{
	public class MapViewVM : ReactiveObject
	{
		private readonly DataLoader dataLoader;

		private readonly FileConfiguration currentFile;

		[Reactive]
		public bool IsExpanded { get; private set; }

		public ReactiveCommand<Unit, Unit> ToggleExpansionCommand { get; }

		public MapContainerVM MapVM { get; set; }

		public MapViewVM(FileConfiguration file)
		{
			MapVM = new MapContainerVM(System.Windows.Visibility.Collapsed);
			currentFile = file;
			dataLoader = new DataLoader(file.FilePath);
			IsExpanded = false;
			ToggleExpansionCommand = ReactiveCommand.Create(ToggleExpansion);

			// LoadData is not awaited, so the constructor returns, and the subscriptions below are
			// set up, before any pins have reached the map.
			LoadData();
			currentFile.WhenAnyValue(x => x.SelectedTimeTagRange).Subscribe(UpdateTimeInMap);
			MapVM.SetDelegateForSelectedCoordPoint(UpdateSelectedCoord);
			MapVM.SetDelegateForSelectedLine(UpdateSelectedTimetagCoord);
		}

		/// <summary>
		/// The window comes from the current property, not the parameter: Center ± Width/2, e.g.
		/// Center 100 and Width 20 give 90..110.
		/// </summary>
		public void UpdateTimeInMap(TimeTagRange timeRange)
		{
			var timeMax = currentFile.SelectedTimeTagRange.Center + currentFile.SelectedTimeTagRange.Width / 2;
			var timeMin = currentFile.SelectedTimeTagRange.Center - currentFile.SelectedTimeTagRange.Width / 2;
			MapVM.UpdateTimeRange(timeMin, timeMax);
		}

		public async void LoadData()
		{
			var epochPins = await dataLoader.LoadEpochMapData();
			// The auxiliary load starts only after the epoch load finishes, and the map gets
			// neither set until both are done.
			var auxiliaryPins = await dataLoader.LoadAuxiliaryData();
			// The first window uses the range's Min and Max, while later updates derive it from
			// Center and Width.
			MapVM.LoadDataToMap(epochPins, currentFile.SelectedTimeTagRange.Min, currentFile.SelectedTimeTagRange.Max);
			MapVM.LoadAuxiliaryDataToMap(auxiliaryPins);
		}

		public void UpdateSelectedCoord(double timeStamp)
		{
			currentFile.SelectTimeStampCoord = timeStamp;
		}

		public void UpdateSelectedTimetagCoord(double timeStamp, Color persistentLineColor)
		{
			// The colour is set first so it is already in place when the time stamp is assigned.
			currentFile.SelectedDrawingColor = persistentLineColor;
			currentFile.SelectedTimetagCoord = timeStamp;
			// The property holds the picked time stamp only between these two assignments and is
			// back at -1 afterwards.
			currentFile.SelectedTimetagCoord = -1;
		}

		public void ToggleExpansion()
		{
			IsExpanded = !IsExpanded;
		}
	}
}
