using System;
using System.Collections.Generic;

namespace MuSNAT.DataModel.Models
{
    /// <summary>
    /// This clas is used to hold the contents of a multi-correlation data message.
    /// </summary>
    /// <remarks>
    /// CORE - Output Contract - Section 2.3.3 - Multi Correllation Data
    /// </remarks>
    public class MultiCorrelationData
    {
        /// <summary>
        /// Surrogate primary key assigned by the database. Note that IsPilotChannel is an int bit
        /// field, not a bool: only bit 0 carries the pilot/data meaning.
        /// </summary>
        public ulong Id { get; set; }


        /// <summary>
        /// Flag indicates what kind of signal these measurements belongs to.
        /// Bit 0:
        /// 1: Pilot Signal
        /// 0: Data Signal
        /// </summary>
        public int IsPilotChannel { get; set; }

        /// <summary>
        /// Flag indicating that there is valid correlation data in this recond.
        /// </summary>
        public bool Valid { get; set; }

        /// <summary>
        /// Reference Time
        /// </summary>
        public Nullable<double> RefTime { get; set; }

        /// <summary>
        /// = Doppler of PRN(k)
        /// </summary>
        public Nullable<double> ReferenceDoppler { get; set; }

        /// <summary>
        /// PRN Code chip width·chipping rate = width of one code chip of the aggregated, baseband PRN codes
        /// </summary>
        /// <remarks>
        /// It always is in the unit [m/s].
        /// </remarks>
        public Nullable<double> NominalCodeChipLength { get; set; }

        /// <summary>
        /// Number of time vales NT
        /// </summary>
        public int ValidTimeValues { get; set; }

        /// <summary>
        /// Coherent Integration Time (n x m*endint in SD_tracking.h)
        /// </summary>
        public Nullable<double> CoherentIntegrationTime { get; set; }

        /// <summary>
        /// Collection of correlation peak offset measurements (corresponding to the vs(m) in the contract).
        /// </summary>
        public List<MCCodePhaseOffset> CodePhaseOffset { get; set; } = new List<MCCodePhaseOffset>();

        /// <summary>
        /// Collection of the received correlation values in the time domain. Each value corresponds to a column in the time values table.
        /// </summary>
        public List<MultiCorrelationSingleRowData> TimeValues { get; set; } = new List<MultiCorrelationSingleRowData>();

        /// <summary>
        /// Collection of the received correlation values in the frequency domain (corresponding to the rv-block).
        /// </summary>
        /// <remarks>
        /// Since this message does always cover: NT x NF complex values, there is no difference between time and frequency values.
        /// </remarks>
        public List<MultiCorrelationSingleRowData> FreqValues { get; set; } = new List<MultiCorrelationSingleRowData>();


        /// <summary>
        /// Foreign key: Which channel does this set of multi correlation values measurements belong to.
        /// </summary>
        public ChannelData ChannelData { get; set; }
    }
}
