using System;
using System.Collections.Generic;
using System.Data.Entity;

namespace MuSNAT.DataModel.Models
{
    /// <summary>
    /// This class is used to model the information contained in the acquisition report for a single signal only.
    /// </summary>
    public class SingleAcquisitionReport
    {
        /// <summary>
        /// Surrogate primary key assigned by the database. The list properties start empty rather
        /// than null, so a report with no code phases or no Doppler rows saves with no child rows.
        /// </summary>
        public ulong Id { get; set; }


        /// <summary>
        /// Constellation/GNSS ID
        /// </summary>
        public int System { get; set; }

        /// <summary>
        /// Sender/Satellite ID
        /// </summary>
        public int Satellite { get; set; }

        /// <summary>
        /// Receiver ID
        /// </summary>
        public Nullable<int> ReceiverId { get; set; }

        /// <summary>
        /// Signal ID
        /// </summary>
        public int Service { get; set; }

        /// <summary>
        /// Antenna ID
        /// </summary>
        public int AntennaId { get; set; }

        /// <summary>
        /// Referene time
        /// </summary>
        public double RefTime { get; set; }

        /// <summary>
        /// Time stamp
        /// </summary>
        public double TimeTag { get; set; }

        /// <summary>
        /// Maximum power of the signal knoll in the correlation vector [dBHz]
        /// </summary>
        public Nullable<double> EstimatedPower { get; set; }

        /// <summary>
        /// Power threshold to identify a possible Signal
        /// </summary>
        public Nullable<double> PowerThreshold { get; set; }

        /// <summary>
        /// x position of the signal knoll which deviates the threshold [Chips]
        /// </summary>
        public Nullable<double> EstimatedCodePhase { get; set; }

        /// <summary>
        /// y position of the signal knoll which deviates the threshold [Hz]
        /// </summary>
        public Nullable<double> EstimatedDoppler { get; set; }

        /// <summary>
        /// Acquisition level, possible values {-15, -8, 0, 5, 10, 15}
        /// </summary>
        public int AcqLevel { get; set; }

        /// <summary>
        /// Elevation of the signal (Antenna Position)
        /// </summary>
        public Nullable<double> Elevation { get; set; }

        /// <summary>
        /// Estimated standard deviation of the elevation (Antenna Position)
        /// </summary>
        public Nullable<double> ElevationStdDiv { get; set; }

        /// <summary>
        /// Azimut of the signal (Antenna Position)
        /// </summary>
        public Nullable<double> Azimuth { get; set; }

        /// <summary>
        /// Estimated standard deviation of the azimuth (Antenna Position)
        /// </summary>
        public Nullable<double> AzimuthStdDiv { get; set; }

        /// <summary>
        /// Foreign key: Collection of all single signals.
        /// </summary>
        public AcquisitionReport AcquisitionReport { get; set; }


        /// <summary>
        /// Collection of found code phases in the acquisition.
        /// </summary>
        public List<AcquisitionCodePhase> CodePhases { get; set; } = new List<AcquisitionCodePhase>();


        /// <summary>
        /// Collection of all correlatio values (with given doppler frequency) found during acquisition.
        /// </summary>
        public List<SingleAcquisitionDopplerRow> DopplerRows { get; set; } = new List<SingleAcquisitionDopplerRow>();
    }
}
