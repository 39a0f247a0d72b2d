using System;
using System.Data.Entity;

namespace MuSNAT.DataModel.Models
{
    /// <summary>
    /// This class is used to hold a collection of (ordered list of) code phase offset measurements.
    /// </summary>
    /// <seealso cref="MuSNAT.DataModel.Models.MultiCorrelationData" />
    public class MCCodePhaseOffset
    {
        /// <summary>
        /// Surrogate primary key assigned by the database. There is no OrderIndex on this type, so
        /// the order of offsets in CodePhaseOffset is not kept by the stored columns themselves.
        /// </summary>
        public ulong Id { get; set; }

        /// <summary>
        /// Code Phase offset
        /// </summary>
        /// <remarks>
        ///     Range: [0,L) where L is the length of the aggragated PRN sequences.
        /// </remarks>
        public Nullable<double> PhaseOffset { get; set; }

        /// <summary>
        /// Foreign key: This set of code phase offset measurements belongs to either the time or frequency domain correlators.
        /// </summary>
        public MultiCorrelationData MultiCorrelationData { get; set; }
    }
}
