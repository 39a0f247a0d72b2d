using System;
using System.Data.Entity;

namespace MuSNAT.DataModel.Models
{
    /// <summary>
    /// This class is used to model the information contained in a single auxiliary position message.
    /// </summary>
    public class AuxiliaryPosition
    {
        /// <summary>
        /// Surrogate primary key assigned by the database on insert.
        /// </summary>
        public ulong Id { get; set; }

        /// <summary>
        /// Foreign key to track to which job the auylliary point belongs to (for live receiver it's
        /// reference place holder only).
        /// </summary>
        public ulong Job { get; set; }

        /// <summary>
        /// Time of validity of the auxiliary data
        /// </summary>
        /// <remarks>
        /// This is in GPS time of the week.
        /// </remarks>
        public double Timetag { get; set; }

        /// <summary>
        /// Data source
        /// </summary>
        public int NSource { get; set; }


        /// <summary>
        /// Is the position information valid?
        /// </summary>
        public bool IsPositionValid { get; set; }

        /// <summary>
        /// The position fields are nullable and only meaningful when IsPositionValid is true. A
        /// stored value can be present while the flag is false, so check the flag first.
        /// </summary>
        public Double? Latitude { get; set; }

        /// <summary>
        /// Same rule as Latitude: read this only when IsPositionValid is set.
        /// </summary>
        public Double? Longitude { get; set; }

        /// <summary>
        /// Same rule as Latitude: read this only when IsPositionValid is set.
        /// </summary>
        public Double? Height { get; set; }


        /// <summary>
        /// Is the velocity information valid?
        /// </summary>
        public bool IsVelocityValid { get; set; }

        /// <summary>
        /// The velocity fields are nullable and only meaningful when IsVelocityValid is true. Check
        /// the flag before use, not just HasValue.
        /// </summary>
        public Double? NorthVelocity { get; set; }

        /// <summary>
        /// Same rule as NorthVelocity: read this only when IsVelocityValid is set.
        /// </summary>
        public Double? EastVelocity { get; set; }

        /// <summary>
        /// Same rule as NorthVelocity: read this only when IsVelocityValid is set.
        /// </summary>
        public Double? HeightVelocity { get; set; }

        /// <summary>
        /// Optional solution quality values. Null means the source did not report them, which is
        /// distinct from a reported zero.
        /// </summary>
        public Nullable<double> AmbiguityResRatio { get; set; }
        /// <summary>
        /// Per-frequency residuals are independent of each other. A receiver that does not track L2
        /// or L5 leaves those pairs null while L1 may still be filled.
        /// </summary>
        public Nullable<double> L1CodePhaseResidual { get; set; }
        public Nullable<double> L1CarrierPhaseResidual { get; set; }
        public Nullable<double> L2CodePhaseResidual { get; set; }
        public Nullable<double> L2CarrierPhaseResidual { get; set; }
        public Nullable<double> L5CodePhaseResidual { get; set; }
        public Nullable<double> L5CarrierPhaseResidual { get; set; }

        /// <summary>
        /// Estimated position accuracy in meter.
        /// </summary>
        public Double? PositionAccuracy { get; set; }

        /// <summary>
        /// Estimated velocity accuracy in meter/second.
        /// </summary>
        public Double? VelocityAccuracy { get; set; }

        /// <summary>
        /// Roll Angle
        /// </summary>
        public Nullable<double> Roll { get; set; }

        /// <summary>
        /// Pitch Angle
        /// </summary>
        public Nullable<double> Pitch { get; set; }

        /// <summary>
        /// Yaw Angle
        /// </summary>
        public Nullable<double> Yaw { get; set; }


        /// <summary>
        /// Position Residual North
        /// </summary>
        public Nullable<double> PosResN { get; set; }
        /// <summary>
        /// Position Residual East
        /// </summary>
        public Nullable<double> PosResE { get; set; }
        /// <summary>
        /// Position Residual Up
        /// </summary>
        public Nullable<double> PosResU { get; set; }

        /// <summary>
        /// Velocity Residual North
        /// </summary>
        public Nullable<double> VelResN { get; set; }

        /// <summary>
        /// Velocity Residual East
        /// </summary>
        public Nullable<double> VelResE { get; set; }

        /// <summary>
        /// Velocity Residual Up
        /// </summary>
        public Nullable<double> VelResU { get; set; }


        /// <summary>
        /// Accelerometer Bias X
        /// </summary>
        public Nullable<double> AccBiasX { get; set; }

        /// <summary>
        /// Accelerometer Bias Y
        /// </summary>
        public Nullable<double> AccBiasY { get; set; }

        /// <summary>
        /// Accelerometer Bias Z
        /// </summary>
        public Nullable<double> AccBiasZ { get; set; }


        /// <summary>
        /// Gyroscoop Bias X
        /// </summary>
        public Nullable<double> GyroBiasX { get; set; }

        /// <summary>
        /// Gyroscoop Bias Y
        /// </summary>
        public Nullable<double> GyroBiasY { get; set; }

        /// <summary>
        /// Gyroscoop Bias Z
        /// </summary>
        public Nullable<double> GyroBiasZ { get; set; }


        /// <summary>
        /// Foreign key: For which epoch the auxiliary position information is valid.
        /// </summary>
        public EpochData EpochData { get; set; }

    }
}
