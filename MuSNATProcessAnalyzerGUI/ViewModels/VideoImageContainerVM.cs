/*
 * Shows the video frame nearest the centre of the file's selected time range, and only while the
 * panel is expanded. A change of range or of expansion starts a reload. The previous and next
 * commands move the range centre to an adjacent frame tag and keep its width. That change to the
 * file then triggers the reload through the range subscription. Images are fetched by a DataLoader
 * opened on the file's path.
 */
using MuSNATProcessAnalyzerGUI.Models;
using MuSNATProcessAnalyzerGUI.Services;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using System;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using System.Threading.Tasks;
using System.Windows.Media.Imaging;

namespace MuSNATProcessAnalyzerGUI.ViewModels
{
	public class VideoImageContainerVM : ReactiveObject
	{
		private readonly DataLoader _dataLoader;
		private readonly FileConfiguration _file;

		[Reactive]
		public BitmapSource BitmapSource { get; private set; }
		[Reactive]
		public bool IsExpanded { get; private set; }

		public ReactiveCommand<Unit, Unit> ToggleExpansionCommand { get; }
		public ReactiveCommand<Unit, Unit> GotoPreviousFrameCommand { get; }
		public ReactiveCommand<Unit, Unit> GotoNextFrameCommand { get; }

		public VideoImageContainerVM(FileConfiguration file)
		{
			_dataLoader = new DataLoader(file.FilePath);
			_file = file;


			IsExpanded = false;

			ToggleExpansionCommand = ReactiveCommand.Create(ToggleExpansion);
			GotoPreviousFrameCommand = ReactiveCommand.Create(GotoPreviousFrame);
			GotoNextFrameCommand = ReactiveCommand.Create(GotoNextFrame);

			// Both subscriptions also fire once on creation. While the panel is collapsed,
			// LoadNextImage returns at once.
			file
				.WhenAnyValue(x => x.SelectedTimeTagRange)
				.Subscribe(async _ => await LoadNextImage());

			this
				.WhenAnyValue(x=>x.IsExpanded)
				.Subscribe(async _ => await LoadNextImage());
		}

		private void ToggleExpansion()
		{
			IsExpanded = !IsExpanded;
		}

		private void GotoPreviousFrame()
		{
			var range = _file.SelectedTimeTagRange;
			var currentCenter = range.Center;

			// Takes the last tag below the centre. If none is earlier, the centre is kept, so the
			// range keeps its place.
			var center = _file.VideoFrameTimeTags
				.Where(tt => tt < currentCenter)
				.DefaultIfEmpty((float)currentCenter)
				.Last();

			_file.SelectedTimeTagRange = TimeTagRange.CenterWidth(center, range.Width);
		}

		private void GotoNextFrame()
		{
			var range = _file.SelectedTimeTagRange;
			var currentCenter = range.Center;

			// Takes the first tag above the centre. For example, tags 10, 10.5 and 11 with centre
			// 10.5 give 11. If no tag is later, the centre is kept.
			var center = _file.VideoFrameTimeTags
				.Where(tt => tt > currentCenter)
				.DefaultIfEmpty((float)currentCenter)
				.First();

			_file.SelectedTimeTagRange = TimeTagRange.CenterWidth(center, range.Width);
		}

		private async Task LoadNextImage()
		{
			if (!IsExpanded || !_file.VideoFrameTimeTags.Any())
				return;
			var range = _file.SelectedTimeTagRange;
			var center = range.Center;
			// Frame spacing from the first two tags, e.g. 10.0 and 10.5 give 0.5. A single frame has
			// no spacing, and a window 1 wide finds it.
			var interval = _file.VideoFrameTimeTags.Count > 1 ? _file.VideoFrameTimeTags[1] - _file.VideoFrameTimeTags[0] : 1;

			// Nearest tag by absolute distance. OrderBy is stable, so of two equally near tags the
			// earlier in the list wins.
			var closestImageTt = _file.VideoFrameTimeTags
				.OrderBy(tt => System.Math.Abs(tt - center))
				.First();

			// The image is cleared when the nearest frame is more than 2 time units away. For
			// example, centre 15 with nearest tag 12 gives distance 3 and a blank view.
			if (System.Math.Abs(center - closestImageTt) > 2) // Video is missing in current interval
			{
				BitmapSource = null;
				return;
			}

			var image = await _dataLoader.LoadVideoImage(closestImageTt, interval);
			// A load that a newer range overtook is dropped, so the frame always matches the range.
			if (range == _file.SelectedTimeTagRange)
				BitmapSource = image;
		}
	}
}
