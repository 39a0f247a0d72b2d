using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;

namespace MuSNAT.DataModel.Models
{
    /// <summary>
    /// This class is used to hold a row (or block of rows) of correlation values - which
    /// are part of the multi correlation message sent by the calc layer.
    /// </summary>
    public class MultiCorrelationSingleRowData
    {
        /// <summary>
        /// Surrogate primary key assigned by the database. A row is expected to set only one of
        /// MultiCorrelationData_Time or MultiCorrelationData_Freq. Two navigations to the same type
        /// give two separate foreign key columns, and the other one stays null.
        /// </summary>
        public ulong Id { get; set; }

        /// <summary>
        /// Receiver ID
        /// </summary>
        public int ReceiverId { get; set; }

        /// <summary>
        /// Satellite identifier
        /// </summary>
        public int Satellite { get; set; }

        /// <summary>
        /// Flag indicating if there is valid data in this row.
        /// </summary>
        public bool Valid { get; set; }

        /// <summary>
        /// Reference Time
        /// </summary>
        public Nullable<double> RefTime { get; set; }

        /// <summary>
        /// Emission time of the respective code chip in [s].
        /// </summary>
        public Nullable<double> SentTime { get; set; }

        /// <summary>
        /// Accumulated carrier phase since the beginning of the previous integration interval.
        /// </summary>
        public Nullable<double> CarrierPhase { get; set; }

        /// <summary>
        /// Doppler offset from RefTime.
        /// </summary>
        public Nullable<double> DopplerOffset { get; set; }

        /// <summary>
        /// Collection of NF complex correlation values.
        /// </summary>
        /// <remarks>
        /// For time domain messages NF is always equal to 1! It makes sense only for the frequency domain messages!
        /// This means: when there is n correlators in the frequency domain, then there will be n frequency values, 
        /// all in one line: a vector of n values. So a collection, which would imply that these should be multiple of
        /// rows is actually the number of columns!
        /// </remarks>
        public List<ComplexType> ComplexValues { get; set; } = new List<ComplexType>();

        /// <summary>
        /// Foreign key: Belongs to time domain correlator message.
        /// </summary>
        public MultiCorrelationData MultiCorrelationData_Time { get; set; }

        /// <summary>
        /// Foreign key: Belongs to frequency domain correlatro message.
        /// </summary>
        public MultiCorrelationData MultiCorrelationData_Freq { get; set; }
    }
}
