/*
 * Connects a file picker to a FileLoader. The config's current file path is copied into
 * SelectedFilePath, and every value SelectedFilePath takes, including the one emitted when the
 * subscription starts, is passed to LoadFile. SelectNewFileCommand opens the loader's file dialog.
 */
using System;
using System.Reactive;

using ReactiveUI;
using ReactiveUI.Legacy;
using ReactiveUI.Fody.Helpers;

using MuSNATProcessAnalyzerGUI.Models;
using MuSNATProcessAnalyzerGUI.Services;

namespace MuSNATProcessAnalyzerGUI.ViewModels
{
    public class FileSelectorVM : ReactiveObject
    {
        public ReactiveList<string> AvailableFilePaths { get; }
        [Reactive] public string SelectedFilePath { get; set; }

        public ReactiveCommand<Unit, Unit> SelectNewFileCommand { get; }

        public FileSelectorVM(AppConfiguration config)
        {
            FileLoader fileLoader = new FileLoader(config);

            // Initialize ReactiveCommands
            SelectNewFileCommand = ReactiveCommand.Create(() => fileLoader.OpenFileDialog());

            // Shares the config's list by reference, so additions to the config's available files
            // appear here without copying.
            AvailableFilePaths = config.AvailableFiles;

            config.WhenAnyValue(x => x.CurrentFile.FilePath).Subscribe(x => SelectedFilePath = x);
            // Because the line above writes SelectedFilePath, a change of the config's current
            // file also reaches LoadFile, not only a user's selection.
            this.WhenAnyValue(x => x.SelectedFilePath).Subscribe(fileLoader.LoadFile);
        }
    }
}
