using System;
using System.Data.Entity;
using System.Linq;

namespace MuSNAT.DataModel.Models
{
    /// <summary>
    /// This class is used to model code phases measured during acquisition of a single signal.
    /// </summary>
    /// <seealso cref="MuSNAT.DataModel.Models.SingleAcquisitionReport" />
    public class AcquisitionCodePhase
    {
        /// <summary>
        /// Surrogate primary key; by Entity Framework's Id naming convention this becomes the table
        /// key and is assigned by the database on insert.
        /// </summary>
        public ulong Id { get; set; }

        /// <summary>
        /// Code phase of the correlation
        /// </summary>
        /// <remarks>
        ///     Range: [0,L) where L is the length of the aggragated PRN sequences.
        /// </remarks>
        public Nullable<float> CodePhase { get; set; }


        /// <summary>
        /// Foreign Key: Assoziated signal from which the code phase was estimated during acquisition
        /// </summary>
        public SingleAcquisitionReport SingleAcquisitionReport { get; set; }

    }
}
