/*
 * Builds the main window's panel view models from the app configuration. Each time CurrentFile
 * changes to a non-null file, all six panels are replaced with new instances built on that file. A
 * null file is skipped, so the previous panels stay. Until a file is set, every panel property is
 * null. Because the properties are reactive, bindings pick up each swap.
 */
using MuSNATProcessAnalyzerGUI.Models;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using System;
using System.Reactive.Linq;

namespace MuSNATProcessAnalyzerGUI.ViewModels
{
	public class MainWindowVM : ReactiveObject
	{
		[Reactive]
		public FileConfiguratorVM FileConfiguratorVM { get; private set; }
		#region Media Viewer
		[Reactive]
		public VideoImageContainerVM VideoImageContainerVM { get; private set; }

		#endregion
		#region Map View
		[Reactive]
		public MapViewVM MapViewVm { get; private set; }
		#endregion
		#region Graph Row
		[Reactive]
		public SpectrumInfoGraphAreaVM SpectrumInfoGraphAreaVm { get; private set; }
		#endregion

		#region AcqGraph row
		[Reactive]
		public AcquisitionGraphAreaVM AcquisitionGraphAreaVm { get; private set; }
		#endregion

		#region Multicorr Graph
		[Reactive]
		public MultiCorrGraphAreaVM MultiCorrGraphAreaVm { get; private set; }
		#endregion

		public MainWindowVM(AppConfiguration config)
		{
			// WhenAnyValue emits the current value on subscription, so a file already set at
			// construction builds the panels at once.
			config
				.WhenAnyValue(c => c.CurrentFile)
				.Where(file => file != null)
				.Subscribe(file => {
					FileConfiguratorVM = new FileConfiguratorVM(file);
					VideoImageContainerVM = new VideoImageContainerVM(file);
					MapViewVm = new MapViewVM(file);
					SpectrumInfoGraphAreaVm = new SpectrumInfoGraphAreaVM(file);
					AcquisitionGraphAreaVm = new AcquisitionGraphAreaVM(file);
					MultiCorrGraphAreaVm = new MultiCorrGraphAreaVM(file);
				});


		}
	}
}
