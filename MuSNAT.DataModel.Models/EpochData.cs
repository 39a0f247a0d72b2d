using System;
using System.Collections.Generic;
using System.Data.Entity;

namespace MuSNAT.DataModel.Models
{
    /// <summary>
    /// This class is used to model a single epoch as received after the calculation layer of the pipeline.
    /// </summary>
    /// <remarks>
    /// Think of this as essentially a container for ChannelData objects that belong together.
    /// </remarks>
    public class EpochData
    {
        /// <summary>
        /// Surrogate primary key assigned by the database. The scalar Job is stored separately from
        /// the BackendProcessedJobs navigation, so the two must be kept consistent when both are
        /// set.
        /// </summary>
        public ulong Id { get; set; }

        /// <summary>
        /// Foreign key indicating to which receiver job this epoch belongs to.
        /// </summary>
        public ulong Job { get; set; }

        /// <summary>
        /// The time mark of the epoch (in GPS time of the week).
        /// </summary>
        public double Timetag { get; set; }

        /// <summary>
        /// Estimated clock error.
        /// </summary>
        public double ReceiverClockError { get; set; }

        /// <summary>
        /// Estimated clock error drift.
        /// </summary>
        public double ReceiverClockDrift { get; set; }

        /// <summary>
        /// Current GPS time of the week.
        /// </summary>
        public int GpsWeek { get; set; }

        /// <summary>
        /// Current GPS seconds
        /// </summary>
        public double GpsSec { get; set; }


        /// <summary>
        /// Flag indicating if position information is valid.
        /// </summary>
        public bool IsPositionValid { get; set; }

        /// <summary>
        /// LLA (Lattitude, Longitude, Altitude)
        /// </summary>
        public Double? Latitude { get; set; }

        /// <summary>
        /// LLA (Lattitude, Longitude, Altitude)
        /// </summary>
        public Double? Longitude { get; set; }

        /// <summary>
        /// LLA (Lattitude, Longitude, Altitude)
        /// </summary>
        public Double? Height { get; set; }

        /// <summary>
        /// Accuracy of the estimated position
        /// </summary>
        public Double? Accuracy { get; set; }


        /// <summary>
        /// Idicating if velocity information is valid.
        /// </summary>
        public bool IsVelocityValid { get; set; }

        /// <summary>
        /// Velocity North
        /// </summary>
        public Double? NorthVelocity { get; set; }

        /// <summary>
        /// Velocity East
        /// </summary>
        public Double? EastVelocity { get; set; }

        /// <summary>
        /// VErlovity High
        /// </summary>
        public Double? HeightVelocity { get; set; }

        /// <summary>
        /// Accurracy of velocity estimation.
        /// </summary>
        public Double? AccuracyVelocity { get; set; }


        /// <summary>
        /// Convenience count to make lookups for this information faster.
        /// </summary>
        public int ChannelDataCount { get { return ChannelData.Count; } }


        /// <summary>
        /// Collection of AuxiliaryPosition - objects associated with this epoch
        /// </summary>
        public List<AuxiliaryPosition> AuxiliaryPosition { get; set; } = new List<AuxiliaryPosition>();

        /// <summary>
        /// Collection of ChannelData - objects associated with this epoch
        /// </summary>
        public List<ChannelData> ChannelData { get; set; } = new List<ChannelData>();

        /// <summary>
        /// Collection of SensorRecord - objects associated with this epoch
        /// </summary>
        public List<SensorRecord> SensorRecords { get; set; } = new List<SensorRecord>();

        /// <summary>
        /// Foreign key: The processed job this epoch belongs to.
        /// </summary>
        public BackendProcessedJobs BackendProcessedJobs { get; set; }

        /// <summary>
        /// Video image data
        /// </summary>
        public VideoImage VideoImage { get; set; }
    }
}
