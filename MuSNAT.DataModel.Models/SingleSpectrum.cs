using System;
using System.Data.Entity;

namespace MuSNAT.DataModel.Models
{
    /// <summary>
    /// This class is used to model the information contained in spectral analysis report frame.
    /// </summary>
    /// <remarks>
    /// Each record (frame) contains a collection of SingleSpectrum objects
    /// </remarks>
    public class SingleSpectrum
    {
        /// <summary>
        /// Surrogate primary key assigned by the database. Samples are ordered within a frame by
        /// OrderIndex, not by Id. The owning frame is reached through the IfSample navigation.
        /// </summary>
        public ulong Id { get; set; }

        /// <summary>
        /// Distance between center frequency to each sample
        /// </summary>
        /// <remarks>
        /// All samples in the frame are sorted ascending.
        /// </remarks>
        public double DeltaFrequency { get; set; }

        /// <summary>
        /// Center frequency
        /// </summary>
        public Nullable<double> Freq { get; set; }


        /// <summary>
        /// Power spectral density at the appropriate center frequency
        /// </summary>
        public Nullable<double> PSD { get; set; }

        /// <summary>
        /// Power value of upper threshold bound
        /// </summary>
        public Nullable<double> UpperThresholdBound { get; set; }

        /// <summary>
        /// Power value of lower threshold bound
        /// </summary>
        public Nullable<double> LowerThresholdBound { get; set; }


        /// <summary>
        /// Timestamp at which the measurement was recorded.
        /// </summary>
        public Nullable<double> TimeTag { get; set; }

        /// <summary>
        /// Index to track the correct order of the individual measurements
        /// </summary>
        public int OrderIndex { get; set; }

        /// <summary>
        /// Stream identifier
        /// </summary>
        public int StreamNum { get; set; }


        /// <summary>
        /// Foreign key: To track association between spectral analyzer reprot and an actual measurement..
        /// </summary>
        public SingleSpectrumAnalyzerReport IfSample { get; set; }
    }
}
