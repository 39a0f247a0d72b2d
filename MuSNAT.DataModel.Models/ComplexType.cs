using System;
using System.Data.Entity;

namespace MuSNAT.DataModel.Models
{
    /// <summary>
    /// Simple class to model a complex number value as used in the multi correlation messages.
    /// </summary>
    /// <remarks>
    /// This class is used to hold a single correlation coefficient value.
    /// </remarks>
    public class ComplexType
    {
        /// <summary>
        /// Surrogate primary key assigned by the database. Storage order is not the correlator
        /// order, so sort by OrderIndex to rebuild the vector of complex values.
        /// </summary>
        public ulong Id { get; set; }

        /// <summary>
        /// The real value or a complex number.
        /// </summary>
        public Nullable<double> Real { get; set; }

        /// <summary>
        /// The imaginary part of a complex number.
        /// </summary>
        public Nullable<double> Imaginary { get; set; }

        /// <summary>
        /// Index used to model the correct order for these correlation values.
        /// </summary>
        public int OrderIndex { get; set; }

        /// <summary>
        /// Foreign key to the parent object holding this collection of correlation values
        /// </summary>
        public MultiCorrelationSingleRowData MultiCorrelationSingleRowData { get; set; }
    }
}
