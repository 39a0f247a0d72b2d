/*
 * Loads data for one stream over the file's selected spectrum time tag range and passes it to a
 * HeatMapContainerVM. The data is either spectra for the waterfall or per-report Bias/StdDiv/RMS
 * values for a stream graph. The loader rows are copied into the waterfall library's model types
 * first. The overloads with parameters store the stream number and display type. The parameterless
 * overloads reload using those stored values, so until a parameterized call is made they use
 * stream 0 and a null display type.
 */
using System.Collections.Generic;
using MuSNAT.DataModel.Models;
using MuSNATProcessAnalyzerGUI.Models;
using MuSNATProcessAnalyzerGUI.Services;
using MuSNATWaterfall.ViewModels;
using ReactiveUI.Fody.Helpers;
using System;
using System.Linq;

namespace MuSNATProcessAnalyzerGUI.ViewModels
{
	public class HeatMapVM : ReactiveUI.ReactiveObject
	{
		#region Fields
		/// <summary>
		/// One generator is shared by every instance and by the static RandomString.
		/// </summary>
		private static Random random = new Random();
		private readonly DataLoader dataLoader;
		private readonly FileConfiguration _file;
		#endregion

		public HeatMapContainerVM HeatMapViewVM { get; set; }

		private int StreamNum { get; set; }
		public string DisplayType { get; set; }

		[Reactive]
		public string RandomGroupName { get; set; }

		[Reactive]
		public List<int> Streams { get; set; }

		public HeatMapVM(FileConfiguration file)
		{
			HeatMapViewVM = new HeatMapContainerVM();
			dataLoader = new DataLoader(file.FilePath);
			_file = file;
			Streams = file.Streams;
			// A fresh 20-character name per instance, so two heat maps are unlikely to share a
			// group name.
			RandomGroupName = RandomString(20);
		}

		/// <summary>
		/// Each character is drawn independently from 36 symbols (A–Z, 0–9), so length 20 gives
		/// 36^20 possible names; length 0 yields an empty string.
		/// </summary>
		public static string RandomString(int length)
		{
			return new string(Enumerable.Repeat("ABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789", length)
				.Select(s => s[random.Next(s.Length)]).ToArray());
		}

		public async void LoadSpectrumData(int streamNum)
		{
			StreamNum = streamNum;
			// Records the waterfall as the last view. The parameterless LoadStreamGraphData would
			// then pass "Waterfall" as its type.
			DisplayType = "Waterfall";
			var spectrums = await dataLoader.LoadSpectrumData(streamNum, _file.SelectedSpectrumTimeTagRange);
			var model = new List<SingleSpectrum>();
			// Ids are cast to ulong. The nested report carries only the IfSample id and stream
			// number, not the statistics.
			foreach (var spct in spectrums)
			{
				model.Add(new SingleSpectrum
				{
					Id = (ulong)spct.Id,
					Freq = spct.Freq,
					PSD = spct.PSD,
					IfSample = new SingleSpectrumAnalyzerReport
					{
						Id = (ulong)spct.IfSampleId,
						StreamNum = spct.StreamNum
					},
					TimeTag = spct.TimeTag
				});
			}

			HeatMapViewVM.LoadSpectrumData(model);
		}

		public async void LoadStreamGraphData(int streamNum, string selectedType)
		{
			StreamNum = streamNum;
			DisplayType = selectedType;

			var ssar = await dataLoader.LoadStreamGraphData(streamNum, _file.SelectedSpectrumTimeTagRange);
			// Only the four statistics fields are filled; RMS is renamed to RootMeanSquare.
			var model = ssar.Select(item => new SingleSpectrumAnalyzerReport
			{
				Bias = item.Bias,
				StdDiv = item.StdDiv,
				RootMeanSquare = item.RMS,
				TimeTag = item.TimeTag
			}).ToList();

			HeatMapViewVM.LoadStream(model, selectedType);
		}

		/// <summary>
		/// Reloads spectra for the stored StreamNum and leaves DisplayType as it is.
		/// </summary>
		public async void LoadSpectrumData()
		{
			var spectrums = await dataLoader.LoadSpectrumData(StreamNum, _file.SelectedSpectrumTimeTagRange);
			var model = new List<SingleSpectrum>();
			foreach (var spct in spectrums)
			{
				model.Add(new SingleSpectrum
				{
					Id = (ulong)spct.Id,
					Freq = spct.Freq,
					PSD = spct.PSD,
					IfSample = new SingleSpectrumAnalyzerReport
					{
						Id = (ulong)spct.IfSampleId,
						StreamNum = spct.StreamNum
					},
					TimeTag = spct.TimeTag
				});
			}

			HeatMapViewVM.LoadSpectrumData(model);
		}

		/// <summary>
		/// Reloads statistics for the stored StreamNum, drawn in the stored DisplayType.
		/// </summary>
		public async void LoadStreamGraphData()
		{
			var ssar = await dataLoader.LoadStreamGraphData(StreamNum, _file.SelectedSpectrumTimeTagRange);
			var model = ssar.Select(item => new SingleSpectrumAnalyzerReport
			{
				Bias = item.Bias,
				StdDiv = item.StdDiv,
				RootMeanSquare = item.RMS,
				TimeTag = item.TimeTag
			}).ToList();
			HeatMapViewVM.LoadStream(model, DisplayType);
		}
	}
}
