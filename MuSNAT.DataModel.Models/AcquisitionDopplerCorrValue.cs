using System.Data.Entity;

namespace MuSNAT.DataModel.Models
{
    /// <summary>
    /// This class is used to model (sorted) correlation values measured during acquisition of a single signal
    /// for a fixed (but various) Doppler frequency.
    /// </summary>
    /// <seealso cref="MuSNAT.DataModel.Models.SingleAcquisitionDopplerRow" />
    public class AcquisitionDopplerCorrValue
    {
        /// <summary>
        /// Surrogate primary key assigned by the database. Row order in storage is not guaranteed,
        /// so consumers must sort by OrderIndex to rebuild the measured sequence of values.
        /// </summary>
        public ulong Id { get; set; }

        /// <summary>
        /// Scalar correlation value
        /// </summary>
        public float CorrValue { get; set; }

        /// <summary>
        /// Order in which the values are measured
        /// </summary>
        public int OrderIndex { get; set; }


        /// <summary>
        /// Foreign key to the "parent" class node that holds (code) values for this specific Doppler frequency
        /// </summary>
        public SingleAcquisitionDopplerRow SingleAcquisitionDopplerRow { get; set; }
    }
}
