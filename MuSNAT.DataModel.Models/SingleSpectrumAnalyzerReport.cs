using System;
using System.Collections.Generic;
using System.Data.Entity;

namespace MuSNAT.DataModel.Models
{
    /// <summary>
    /// This class is used to model the information contained in a measurement frame of the specral analyzer module.
    /// </summary>
    public class SingleSpectrumAnalyzerReport
    {
        /// <summary>
        /// Surrogate primary key assigned by the database. Unlike other collections in this model,
        /// SpectrumInfo has no initializer and is null until assigned, so check for null before
        /// adding or iterating.
        /// </summary>
        public ulong Id { get; set; }

        /// <summary>
        /// Timestamp at which the measurement was recorded.
        /// </summary>
        public double TimeTag { get; set; }

        /// <summary>
        /// Flag indicating that received data is valid and can be processed.
        /// </summary>
        public bool Valid { get; set; }

        /// <summary>
        /// Stream number of the measurement frame.
        /// </summary>
        public int StreamNum { get; set; }

        /// <summary>
        /// Identification number of the single antenna sensor
        /// </summary>
        public int AntennaId { get; set; }


        /// <summary>
        /// Frequency at which the current parameters were measured.
        /// </summary>
        public Nullable<double> FreqRf { get; set; }

        /// <summary>
        /// Frequency at the ADC before any mixing stages of the frontend are taken into account.
        /// </summary>
        public Nullable<double> FreqIf { get; set; }


        /// <summary>
        /// Power measuremts bias value
        /// </summary>
        public Nullable<double> Bias { get; set; }

        /// <summary>
        /// Standard deviation of power measurements
        /// </summary>
        public Nullable<double> StdDiv { get; set; }

        /// <summary>
        /// Root Mean Square - A stastitial measure of the magnitude of a varying quantity
        /// </summary>
        public Nullable<double> RootMeanSquare { get; set; }




        /// <summary>
        /// Sample frequency, indicating the distance in Hertz between spectal measurements.
        /// </summary>
        public Nullable<double> SampleRate { get; set; }

        /// <summary>
        /// Collection of the spectral measurements of this frame.
        /// </summary>
        public List<SingleSpectrum> SpectrumInfo { get; set; } // needs to be a list to MySQL can enforce foreign key constraint!
    }
}
