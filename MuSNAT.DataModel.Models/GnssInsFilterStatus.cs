using System;
using System.Data.Entity;

namespace MuSNAT.DataModel.Models
{
    /// <summary>
    /// This class is used to implement the DB model for the GNSS INS filter status response message
    /// </summary>
    public class GnssInsFilterStatus
    {
        /// <summary>
        /// Surrogate primary key assigned by the database. This type has no navigation property, so
        /// shown code does not link it to an epoch or job.
        /// </summary>
        public ulong Id { get; set; }

        /// <summary>
        /// Flag indicating if the filter status information is valid
        /// </summary>
        public bool IsValid { get; set; }

        /// <summary>
        /// The current state of the GNSS INS filter
        /// </summary>
        public int State { get; set; }

        /// <summary>
        /// Packet Buffer Level in % used (optional).
        /// </summary>
        public Nullable<double> PacketBufferLevel { get; set; }
    }
}
