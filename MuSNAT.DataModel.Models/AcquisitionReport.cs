using System.Collections.Generic;
using System.Data.Entity;

namespace MuSNAT.DataModel.Models
{
    /// <summary>
    /// This class is used to model the whole acquisition process of the receiver pipeline
    /// </summary>
    public class AcquisitionReport
    {
        /// <summary>
        /// Unique surrogate primary key
        /// </summary>
        /// <remarks>
        /// Note, theoretically we could just use the job as unique identifier, but this could
        /// create problems in the future, if this restriction is violated.
        /// </remarks>
        public ulong Id { get; set; }

        /// <summary>
        /// Foreign key indicating for which job this acquisition report is referring.
        /// </summary>
        public ulong Job { get; set; }

        /// <summary>
        /// Time information for which the report was compiled, e.g. receiver clock error plus
        /// information about passed time since last measurement (epochs)
        /// </summary>
        public double RefTime { get; set; }

        /// <summary>
        /// A list of all signals acquired in this acquisition process.
        /// </summary>
        public List<SingleAcquisitionReport> SingleAcquisitionReports { get; set; } = new List<SingleAcquisitionReport>();
    }
}
