/*
 * A small SQLite processing database is built once in a temp file. xUnit shares it through
 * IClassFixture, and each test runs DataLoader's reads against it. The tests check range limits,
 * decimation, source filtering, time ordering and a file without tables. Disposing the fixture
 * first closes the pooled async connections, then deletes the file.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using MuSNATProcessAnalyzerGUI.Helper;
using MuSNATProcessAnalyzerGUI.Models;
using MuSNATProcessAnalyzerGUI.Services;
using SQLite;
using Xunit;
using static MuSNATProcessAnalyzerGUI.Configuration.DataDefinitions;

namespace MuSNAT.Tests
{
    /// <summary>
    /// A processing database with the tables and columns DataLoader's queries read. Epoch time tags
    /// run backwards against their Ids (Id 1 at 109 s ... Id 6 at 104 s), so time order is not
    /// insertion order.
    /// </summary>
    public sealed class ProcessingDatabase : IDisposable
    {
        /// <summary>
        /// The Guid in "N" form (32 hex digits, no hyphens) gives each fixture its own file, so
        /// runs cannot share one.
        /// </summary>
        public string FilePath { get; } = Path.Combine(Path.GetTempPath(), $"musnat-{Guid.NewGuid():N}.db");

        public ProcessingDatabase()
        {
            // The connection is disposed at the end of the constructor, before any DataLoader
            // opens the file.
            using var db = new SQLiteConnection(FilePath);
            db.Execute("CREATE TABLE EpochData (Id INTEGER PRIMARY KEY, Timetag REAL, Height REAL, IsPositionValid INTEGER, Latitude REAL, Longitude REAL, Accuracy REAL)");
            db.Execute("CREATE TABLE AuxiliaryPosition (Id INTEGER PRIMARY KEY, EpochDataId INTEGER, Timetag REAL, NSource INTEGER, IsPositionValid INTEGER, Latitude REAL, Longitude REAL, PositionAccuracy REAL, Height REAL)");
            db.Execute("CREATE TABLE SensorRecord (Id INTEGER PRIMARY KEY, EpochDataId INTEGER, Timetag REAL, AccelorometerX REAL)");
            db.Execute("CREATE TABLE IfSample (Id INTEGER PRIMARY KEY, StreamNum INTEGER, TimeTag REAL, Bias REAL, StdDiv REAL, RootMeanSquare REAL)");
            db.Execute("CREATE TABLE SpectrumData (Id INTEGER PRIMARY KEY, IfSampleId INTEGER, OrderIndex INTEGER, Freq REAL, PSD REAL)");
            // Worked example for Id 6: Timetag 104, Height 60, Latitude 54, Longitude 17. Id 3
            // (107 s) is the only epoch stored with an invalid position.
            for (int id = 1; id <= 6; id++)
                db.Execute("INSERT INTO EpochData VALUES (?, ?, ?, ?, ?, ?, ?)", id, 110.0 - id, 10.0 * id, id != 3, 48 + id, 11 + id, 1.5);
            // Id, NSource, valid: the EKF (7), RTK fix (8) and float (10) sources, a plain RTK one and an invalid EKF row.
            foreach (var (id, nSource, valid) in new[] { (1, 7, true), (2, 8, true), (3, 10, true), (4, 5, true), (5, 7, false) })
                db.Execute("INSERT INTO AuxiliaryPosition VALUES (?, ?, ?, ?, ?, ?, ?, ?, ?)", id, id, 100.0 + id, nSource, valid, 50, 10, 2.5, 100.0 * id);
            // Sensor rows lie at 102, 101 and 150 s. Id 3 at 150 s falls outside the 100 to 120 s
            // window used below.
            db.Execute("INSERT INTO SensorRecord VALUES (?, ?, ?, ?)", 1, 1, 102.0, 0.5);
            db.Execute("INSERT INTO SensorRecord VALUES (?, ?, ?, ?)", 2, 2, 101.0, 0.25);
            db.Execute("INSERT INTO SensorRecord VALUES (?, ?, ?, ?)", 3, 3, 150.0, 9.0);
            // Stream 1 holds Id 1 at 20 s and Id 2 at 10 s, so reading it in time order reverses
            // the Ids. Id 3 belongs to stream 2.
            db.Execute("INSERT INTO IfSample VALUES (?, ?, ?, ?, ?, ?)", 1, 1, 20.0, 1.0, 2.0, 3.0);
            db.Execute("INSERT INTO IfSample VALUES (?, ?, ?, ?, ?, ?)", 2, 1, 10.0, 4.0, 5.0, 6.0);
            db.Execute("INSERT INTO IfSample VALUES (?, ?, ?, ?, ?, ?)", 3, 2, 15.0, 7.0, 8.0, 9.0);
            // Each sample's points are stored in reverse order of their OrderIndex.
            int spectrumId = 1;
            // Freq is 1575420000 plus 1000000 times OrderIndex, and PSD is -100 plus the sample
            // Id. For example, sample 2 at OrderIndex 0 gives PSD -98.
            foreach (var ifSampleId in new[] { 1, 2, 3 })
                for (int orderIndex = 1; orderIndex >= 0; orderIndex--)
                    db.Execute("INSERT INTO SpectrumData VALUES (?, ?, ?, ?, ?)", spectrumId++, ifSampleId, orderIndex, 1575420000.0 + 1000000 * orderIndex, -100.0 + ifSampleId);
        }

        public void Dispose()
        {
            // This closes the async connections DataLoader keeps pooled, so the file is no longer
            // held open when it is deleted.
            SQLiteAsyncConnection.ResetPool();
            File.Delete(FilePath);
        }
    }

    public class DataLoaderTests : IClassFixture<ProcessingDatabase>
    {
        private readonly DataLoader _loader;
        private readonly ProcessingDatabase _database;

        public DataLoaderTests(ProcessingDatabase database)
        {
            _database = database;
            // xUnit builds a new class instance for each test, so each test gets its own loader
            // over the one shared file.
            _loader = new DataLoader(database.FilePath);
        }

        private static DataLoader.XYSampling Sampling(double min, double max, int step = 0) =>
            new DataLoader.XYSampling { xMin = min, xMax = max, SamplingStep = step };

        [Fact]
        public async Task EpochDataIsReadInTimeOrderInsideTheRangeAndDecimatedById()
        {
            // Both ends count: 105 s (Id 5, 50) through 108 s (Id 2, 20). The expected 30 is Id 3,
            // stored invalid, so this read does not filter on IsPositionValid.
            var inRange = await _loader.LoadEpochData("Height", Sampling(105, 108));
            Assert.Equal(new[] { (105.0, 50.0), (106.0, 40.0), (107.0, 30.0), (108.0, 20.0) }, inRange.Select(xy => (xy.X, xy.Y)));

            // With step 2 the expected heights 60, 40 and 20 are those of the even Ids 6, 4 and 2,
            // in time order.
            var everySecond = await _loader.LoadEpochData("Height", Sampling(0, 1000, step: 2));
            Assert.Equal(new[] { 60.0, 40.0, 20.0 }, everySecond.Select(xy => xy.Y));
        }

        [Fact]
        public async Task SensorAndFilterTablesAreReadByField()
        {
            // Time order puts 101 s before 102 s even though their Ids run 1, 2.
            var sensor = await _loader.LoadOtherData(new DataField { Table = SourceTable.SensorRecord, FieldName = "AccelorometerX" }, Sampling(100, 120));
            Assert.Equal(new[] { (101.0, 0.25), (102.0, 0.5) }, sensor.Select(xy => (xy.X, xy.Y)));

            var height = new DataField { Table = SourceTable.AuxiliaryPosition, FieldName = "Height" };
            // EKF rows are those with NSource 7, here Ids 1 and 5. Id 5 is stored invalid yet
            // expected, so this read keeps it.
            var ekf = await _loader.LoadEKFData(height, Sampling(0, 1000));
            Assert.Equal(new[] { 100.0, 500.0 }, ekf.Select(xy => xy.Y));
            // NSource 8 and 10 count as RTKLib, while the plain RTK source 5 (Id 4) is left out.
            var rtk = await _loader.LoadRTKLibData(height, Sampling(0, 1000));
            Assert.Equal(new[] { 200.0, 300.0 }, rtk.Select(xy => xy.Y));
        }

        [Fact]
        public async Task MapPinsAreTheValidPositionsNamedByTheirSource()
        {
            // Only valid rows become pins, so Id 5 is dropped. Each Type is named by the NSource
            // its row carries.
            var auxiliary = await _loader.LoadAuxiliaryData();
            Assert.Equal(new[] { "GnssIns", "RtkFix", "RtkFloat", "Rtk" }, auxiliary.Select(p => p.Type));
            Assert.Equal(new[] { 101.0, 102.0, 103.0, 104.0 }, auxiliary.Select(p => p.TimeStamp));

            // The invalid epoch Id 3 at 107 s is dropped, and the rest come in time order.
            var epochs = await _loader.LoadEpochMapData();
            Assert.Equal(new[] { 104.0, 105.0, 106.0, 108.0, 109.0 }, epochs.Select(p => p.TimeStamp));
            Assert.All(epochs, p => Assert.Equal("Epoch", p.Type));
            // The first pin is Id 6 at 104 s: Latitude 48+6, Longitude 11+6.
            Assert.Equal((54.0, 17.0), (epochs[0].Latitude, epochs[0].Longitude));
        }

        [Fact]
        public async Task SpectraAndStreamStatisticsOfOneStreamComeInTimeOrder()
        {
            // Sample 2 (10 s) comes before sample 1 (20 s). Inside each sample, points follow
            // OrderIndex 0 then 1, though they were stored reversed. Frequencies are expected back
            // in millions (1575.42 and 1576.42).
            var spectra = await _loader.LoadSpectrumData(1, new TimeTagRange(0, 100));
            Assert.Equal(new[] { (10.0, 1575.42), (10.0, 1576.42), (20.0, 1575.42), (20.0, 1576.42) },
                spectra.Select(s => (s.TimeTag, Math.Round(s.Freq, 6))));
            Assert.Equal(new[] { -98.0, -98.0, -99.0, -99.0 }, spectra.Select(s => s.PSD));

            // Stream 2's sample at 15 s is excluded. Sample 2's statistics (4, 5, 6) come first
            // because it lies earlier in time.
            var stream = await _loader.LoadStreamGraphData(1, new TimeTagRange(0, 100));
            Assert.Equal(new[] { (10.0, 4.0, 5.0, 6.0), (20.0, 1.0, 2.0, 3.0) }, stream.Select(s => (s.TimeTag, s.Bias, s.StdDiv, s.RMS)));
        }

        [Fact]
        public void TheSurfacesFindTheirTimeTagAloneInSQLite()
        {
            // A time tag summed from 0.1 s steps, stored as REAL beside its neighbours, found as the
            // surface loaders ask for it.
            var timeTag = 1000.0 + 0.1 + 0.1 + 0.1;
            // The table is added to the shared fixture file through a separate synchronous
            // connection.
            using var db = new SQLiteConnection(_database.FilePath);
            db.Execute("CREATE TABLE SingleAcquisitionReport (Id INTEGER PRIMARY KEY, TimeTag REAL)");
            foreach (var (id, stored) in new[] { (1, 1000.2), (2, 1000.3), (3, timeTag), (4, 1000.4) })
                db.Execute("INSERT INTO SingleAcquisitionReport VALUES (?, ?)", id, stored);

            // round keeps as many decimals as the stored value shows after its point, and the
            // right side is timeTag written out by DbString. The test expects Id 3 alone, not Id 2
            // stored as the literal 1000.3.
            var found = db.QueryScalars<int>($@"
                SELECT Id FROM SingleAcquisitionReport
                WHERE round(TimeTag,length(substr(TimeTag,instr(TimeTag, '.')+1, length(cast(TimeTag as text))))) = {timeTag.DbString()}");

            Assert.Equal(new[] { 3 }, found);
        }

        [Fact]
        public async Task ADatabaseWithoutTheTableGivesNoData()
        {
            // This path names a file that does not exist when the loader is created.
            var path = Path.Combine(Path.GetTempPath(), $"musnat-empty-{Guid.NewGuid():N}.db");
            try
            {
                var loader = new DataLoader(path);
                Assert.Empty(await loader.LoadEpochData("Height", Sampling(0, 1000)));
                Assert.Empty(await loader.LoadEpochMapData());
            }
            finally
            {
                // The finally block frees pooled connections and deletes the file even when an
                // assertion has failed.
                SQLiteAsyncConnection.ResetPool();
                File.Delete(path);
            }
        }
    }
}
