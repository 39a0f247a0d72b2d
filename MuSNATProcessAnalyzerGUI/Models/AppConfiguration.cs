/*
 * Holds the application-wide state: the file configuration currently in use, whose changes raise
 * notifications, and a list of file paths that FileLoader adds to.
 */
using MuSNATProcessAnalyzerGUI.Services;
using ReactiveUI;
using ReactiveUI.Legacy;
using ReactiveUI.Fody.Helpers;
using DynamicData;
using System.Reactive.Subjects;
using System.Reactive.Linq;

namespace MuSNATProcessAnalyzerGUI.Models
{
    public class AppConfiguration : ReactiveObject
    {
        [Reactive]
        public FileConfiguration CurrentFile { get; set; }

        public ReactiveList<string> AvailableFiles { get; } = new ReactiveList<string>();
    }
}
