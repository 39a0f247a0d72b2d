using System;
using System.Data.Entity;
using System.Linq;

namespace MuSNAT.DataModel.Models
{
    /// <summary>
    /// This class is used to model the information contained in a sensor record sent from sensor device.
    /// </summary>
    public class SensorRecord
    {
        // Properties
        public ulong Id { get; set; }

        /// <summary>
        /// Time of the IMU data recording.
        /// </summary>
        /// <remarks>
        /// This is in GPS time of the week.
        /// </remarks>
        public double Timetag { get; set; }

        /// <summary>
        /// A sample counter used to detect data loss on the link.
        /// </summary>
        public int SampleCounter { get; set; }


        /// <summary>
        /// Measurement data in x-direction of the local body frame.
        /// </summary>
        public Nullable<float> AccelorometerX { get; set; }


        /// <summary>
        /// Measurement data in y-direction of the local body frame.
        /// </summary>
        public Nullable<float> AccelorometerY { get; set; }


        /// <summary>
        /// Measurement data in z-direction of the local body frame.
        /// </summary>
        public Nullable<float> AccelorometerZ { get; set; }


        /// <summary>
        /// Measurement data in x-direction of the local body frame.
        /// </summary>
        public Nullable<float> RotationRateX { get; set; }

        /// <summary>
        /// Measurement data in y-direction of the local body frame.
        /// </summary>
        public Nullable<float> RotationRateY { get; set; }


        /// <summary>
        /// Measurement data in z-direction of the local body frame.
        /// </summary>
        public Nullable<float> RotationRateZ { get; set; }



        /// <summary>
        /// Foreign Key to make it easier for LINQ to find all SensorRecords associated with a certain epoch.
        /// </summary>
        public EpochData EpochData { get; set; }
    }
}
