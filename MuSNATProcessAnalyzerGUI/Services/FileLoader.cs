/*
 * Loads an SQLite database file into a new FileConfiguration and makes it the current file in the
 * shared AppConfiguration. The path comes either from an open-file dialog or directly from a
 * caller. Each reader opens its own connection, runs one query, and returns an empty or zero
 * fallback if anything throws. Because of this, a file that lacks some tables still loads, with
 * those parts left empty. The path is added to AvailableFiles before reading, and CurrentFile is
 * set only after every read has finished.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MuSNATProcessAnalyzerGUI.Models;
using ReactiveUI.Legacy;
using Microsoft.Win32;
using SQLite;
using System.Windows.Media;
using System.IO;
using ReactiveUI;

namespace MuSNATProcessAnalyzerGUI.Services
{
    public class FileLoader
    {
        /// <summary>
        /// The shared configuration; LoadFile writes both AvailableFiles and CurrentFile on it.
        /// </summary>
        private readonly AppConfiguration _config;

        public FileLoader(AppConfiguration config)
        {
            _config = config;
        }

        public void OpenFileDialog()
        {
            OpenFileDialog dialog = new OpenFileDialog
            {
                CheckFileExists = true,
                Filter = "SQLite Databases (*.db)|*.db"
            };
            // ShowDialog returns bool?, so comparing with true treats both cancel (false) and null
            // as "no file chosen".
            if (dialog.ShowDialog() != true)
                return;
            LoadFile(dialog.FileName);
        }

        public void LoadFile(string filePath)
        {
            // A missing path returns silently and leaves the configuration untouched.
            if (!File.Exists(filePath))
                return;
            // The contains check keeps the path list free of duplicates, but the file is still
            // re-read, and a fresh FileConfiguration replaces the current one even when the path
            // is unchanged.
            if (!_config.AvailableFiles.Contains(filePath))
                _config.AvailableFiles.Add(filePath);

            // The arguments are evaluated left to right, so the eleven reads run in this order,
            // each on its own connection.
            FileConfiguration value = new FileConfiguration(filePath,
                                       ReadSatelliteChannelsFromFile(filePath),
                                       ReadTimeTagRangeFromFile(filePath),
                                       ReadSpectrumTimeTagRangeFromFile(filePath),
                                       ReadT0FromFile(filePath),
                                       ReadNumTimeTagsFromFile(filePath),
                                       ReadVideoFrameTimeTagsFromFile(filePath),
                                       ReadAcquisitionTicksFromFile(filePath),
                                       ReadMultiCorrTicksFromFile(filePath),
                                       ReadSatelliteChannelsForAcquisitionPlotsFromFile(filePath),
                                       ReadSatelliteChannelsForMultiCorrPlotsFromFile(filePath),
                                       ReadStreamsFromFile(filePath));

            // Assigned last, so subscribers to CurrentFile only ever see a fully built
            // configuration.
            _config.CurrentFile = value;
        }

        /// <summary>
        /// A mapping target filled by column name through the AS aliases; TimeTag stays 0 when a
        /// query does not select it.
        /// </summary>
        private class SatelliteChannelEntity
        {
            public int SatelliteId { get; set; }
            public int ReceiverId { get; set; }
            public double TimeTag { get; set; }
        }

        /// <summary>
        /// Reads the distinct satellite and receiver pairs, sorted by satellite and then receiver.
        /// ChangeTrackingEnabled is required for ItemChanged to fire, and FileConfiguration relies
        /// on that to recolor the channels.
        /// </summary>
        private static IReactiveList<SatelliteChannelConfiguration> ReadSatelliteChannelsFromFile(string filePath)
        {
            try
            {
                // The second argument turns off storing DateTime values as ticks; the connection
                // is closed when the list is built.
                using var database = new SQLiteConnection(filePath, false);
                return new ReactiveList<SatelliteChannelConfiguration>(
                    from c in database.Query<SatelliteChannelEntity>("SELECT DISTINCT Satellite AS SatelliteId, ReceiverId FROM ChannelData")
                    orderby c.SatelliteId, c.ReceiverId
                    select new SatelliteChannelConfiguration(
                        c.SatelliteId,
                        c.ReceiverId,
                        false
                    ))
                {
                    ChangeTrackingEnabled = true
                };
            }
            catch (Exception)
            {
                // The fallback list has no change tracking, but it is empty, so coloring does
                // nothing.
                return new ReactiveList<SatelliteChannelConfiguration>();
            }
        }

        private class TempScalar
        {
            public double TimeTag { get; set; }
        }

        /// <summary>
        /// Returns the time tags of acquisition reports that have code-phase rows and also Doppler
        /// rows with correlation values; the inner joins drop any report missing one of these.
        /// There is no ORDER BY, so the tick order is whatever SQLite returns.
        /// </summary>
        private static DoubleCollection ReadAcquisitionTicksFromFile(string filePath)
        {
            try
            {
                using var database = new SQLiteConnection(filePath, false);
                var temp = database.Query<TempScalar>(
                    @"SELECT DISTINCT s.TimeTag AS TimeTag FROM SingleAcquisitionReport s INNER JOIN AcquisitionCodePhase acp ON s.Id = acp.SingleAcquisitionReportId
                              INNER JOIN SingleAcquisitionDopplerRow sadr ON s.Id = sadr.SingleAcquisitionReportId
                              INNER JOIN AcquisitionDopplerCorrValue adcv ON sadr.Id = adcv.SingleAcquisitionDopplerRowId").Select(t => t.TimeTag);
                return new DoubleCollection(temp.ToList());
            }
            catch (Exception)
            {
                return new DoubleCollection();
            }
        }

        private static DoubleCollection ReadMultiCorrTicksFromFile(string filePath)
        {
            try
            {
                using var database = new SQLiteConnection(filePath, false);
                // Timetag is aliased to TimeTag so that it maps onto the TempScalar property.
                var temp = database.Query<TempScalar>(
                      @"SELECT DISTINCT ch.Timetag AS TimeTag FROM ChannelData ch INNER JOIN MultiCorrelationData md ON ch.Id = md.ChannelDataId
                    INNER JOIN MCCodePhaseOffset mcc ON md.Id = mcc.MultiCorrelationDataId
                    INNER JOIN MultiCorrelationSingleRowData mcsrd ON md.Id = mcsrd.MultiCorrelationData_FreqId").Select(t => t.TimeTag);
                return new DoubleCollection(temp.ToList());
            }
            catch (Exception)
            {
                return new DoubleCollection();
            }
        }

        private static TimeTagRange ReadTimeTagRangeFromFile(string filePath)
        {
            try
            {
                using var database = new SQLiteConnection(filePath, false);
                // Query<T> builds TimeTagRange through its parameterless constructor and fills Min
                // and Max from the aliased columns.
                return database.Query<TimeTagRange>("SELECT MIN(TimeTag) AS Min, MAX(TimeTag) AS Max FROM EpochData").SingleOrDefault();
            }
            catch (Exception)
            {
                return new TimeTagRange(0, 0);
            }
        }

        private static TimeTagRange ReadSpectrumTimeTagRangeFromFile(string filePath)
        {
            try
            {
                using var database = new SQLiteConnection(filePath, false);
                // Measured over IfSample, separately from the epoch range, so the two ranges can
                // differ.
                return database.Query<TimeTagRange>("SELECT MIN(TimeTag) AS Min, MAX(TimeTag) AS Max FROM IfSample").SingleOrDefault();
            }
            catch (Exception)
            {
                return new TimeTagRange(0, 0);
            }
        }

        private static T0 ReadT0FromFile(string filePath)
        {
            try
            {
                using var database = new SQLiteConnection(filePath, false);
                // The minimum seconds are taken within the minimum week, so across a week rollover
                // both come from the first epoch.
                return database.Query<T0>("SELECT MIN(GpsSec) AS GpsSec, MIN(GpsWeek) AS GpsWeek FROM EpochData WHERE GpsWeek = (SELECT MIN(GpsWeek) FROM EpochData)").SingleOrDefault();
            }
            catch (Exception)
            {
                // On failure, T0 keeps whatever values its parameterless constructor gives.
                return new T0();
            }
        }

        private class CountEntity
        {
            public int Count { get; set; }
        }

        private static int ReadNumTimeTagsFromFile(string filePath)
        {
            try
            {
                using var database = new SQLiteConnection(filePath, false);
                // COUNT(*) always yields exactly one row, so Single succeeds whenever the table
                // exists. A failure gives 0, which makes the sampling ratio 0 and the step 0.
                return database.Query<CountEntity>("SELECT COUNT(*) AS Count FROM EpochData").Single().Count;
            }
            catch (Exception)
            {
                return 0;
            }
        }

        private class EpochDataEntity
        {
            public float Timetag { get; set; }
        }

        /// <summary>
        /// Returns the video frame time tags in ascending order, stored as float rather than the
        /// double used for the other time tags.
        /// </summary>
        private static IList<float> ReadVideoFrameTimeTagsFromFile(string filePath)
        {
            try
            {
                using var database = new SQLiteConnection(filePath, false);
                var epochData = database.Query<EpochDataEntity>("SELECT Timetag FROM VideoImage ORDER BY Timetag ASC");
                return (from d in epochData
                        select d.Timetag).ToList();
            }
            catch (Exception)
            {
                return new List<float>();
            }
        }

        /// <summary>
        /// Because TimeTag is part of DISTINCT, the list has one entry for each satellite, receiver
        /// and time tag. LINQ orderby is stable, so the entries for one pair keep the order SQLite
        /// returned them in, which is not necessarily time order.
        /// </summary>
        private static List<SatelliteChannelConfiguration> ReadSatelliteChannelsForAcquisitionPlotsFromFile(string filePath)
        {
            try
            {
                using var database = new SQLiteConnection(filePath, false);
                return new List<SatelliteChannelConfiguration>(
                       from c in database.Query<SatelliteChannelEntity>(
                    @"SELECT DISTINCT s.Satellite AS SatelliteId, s.ReceiverId, s.TimeTag FROM SingleAcquisitionReport s INNER JOIN SingleAcquisitionDopplerRow sadr ON s.Id = sadr.SingleAcquisitionReportId")
                       orderby c.SatelliteId, c.ReceiverId
                       select new SatelliteChannelConfiguration(
                           c.SatelliteId,
                           c.ReceiverId,
                           c.TimeTag,
                           false
                       ));
            }
            catch (Exception)
            {
                return new List<SatelliteChannelConfiguration>();
            }
        }

        /// <summary>
        /// Same shape as the acquisition list, but it takes channel rows that have
        /// multi-correlation data, one entry per satellite, receiver and time tag.
        /// </summary>
        private static List<SatelliteChannelConfiguration> ReadSatelliteChannelsForMultiCorrPlotsFromFile(string filePath)
        {
            try
            {
                using var database = new SQLiteConnection(filePath, false);
                return new List<SatelliteChannelConfiguration>(
                       from c in database.Query<SatelliteChannelEntity>(
                    @"SELECT DISTINCT ch.Satellite AS SatelliteId, ch.ReceiverId, ch.Timetag AS TimeTag FROM ChannelData ch INNER JOIN MultiCorrelationData md ON ch.Id = md.ChannelDataId")
                       orderby c.SatelliteId, c.ReceiverId
                       select new SatelliteChannelConfiguration(
                           c.SatelliteId,
                           c.ReceiverId,
                           c.TimeTag,
                           false
                       ));
            }
            catch (Exception)
            {
                return new List<SatelliteChannelConfiguration>();
            }
        }

        private class TempIntScalar
        {
            public int StreamNum { get; set; }
        }

        /// <summary>
        /// Returns the distinct stream numbers found in IfSample, with no sorting applied.
        /// </summary>
        private static List<int> ReadStreamsFromFile(string filePath)
        {
            try
            {
                using var database = new SQLiteConnection(filePath, false);
                var temp = database.Query<TempIntScalar>("SELECT DISTINCT StreamNum FROM IfSample").Select(t => t.StreamNum);
                return temp.ToList();
            }
            catch (Exception)
            {
                return new List<int>();
            }
        }
    }
}
