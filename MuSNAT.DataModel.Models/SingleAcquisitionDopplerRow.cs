using System.Collections.Generic;
using System.Data.Entity;

namespace MuSNAT.DataModel.Models
{
    /// <summary>
    /// This class is used to model the correlation values measured during acquisition of a single signal
    /// for a fixed (but various) Doppler frequency.
    /// </summary>
    public class SingleAcquisitionDopplerRow
    {
        /// <summary>
        /// Surrogate primary key assigned by the database. One row holds the correlation values for
        /// one Doppler bin, and the values inside it are ordered by their OrderIndex.
        /// </summary>
        public ulong Id { get; set; }

        /// <summary>
        /// Doppler frequency in [Hertz]
        /// </summary>
        public double Doppler { get; set; }

        /// <summary>
        /// Collection of scalar correlation values.
        /// </summary>
        public List<AcquisitionDopplerCorrValue> CorrValues { get; set; } = new List<AcquisitionDopplerCorrValue>();


        /// <summary>
        /// Foreign key: to the "parent" class node holding the information for the signal under investigation.
        /// </summary>
        public SingleAcquisitionReport SingleAcquisitionReport { get; set; }
    }
}
