using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;

namespace MuSNAT.DataModel.Models
{
    /// <summary>
    /// This class is used to model the value stored in a single vtk channel data line.
    /// </summary>
    /// <remarks>
    /// CORE - Output Contract - Section 2.3.1.1 - Channel Data
    /// </remarks>
    public class ChannelData
    {
        /// <summary>
        /// Surrogate primary key assigned by the database. The many-to-one link to EpochData is
        /// held by the EpochData navigation property, not by a scalar key here.
        /// </summary>
        public ulong Id { get; set; }
        /// <summary>
        /// Time at which the message was recorded.
        /// </summary>
        public double Timetag { get; set; }

        /// <summary>
        /// Calculated pseudo range of the satellite •
        /// </summary>
        public Nullable<double> Range { get; set; }

        /// <summary>
        /// Estimated standard deviation of the pseudorange
        /// </summary>
        public Nullable<double> RangeStdDiv { get; set; }

        /// <summary>
        /// Pseudorange NCO •
        /// </summary>
        public Nullable<double> RangeNco { get; set; }

        /// <summary>
        /// Estimated standard deviation of the range NCO •
        /// </summary>
        public Nullable<double> RangeNcoStdDiv { get; set; }

        /// <summary>
        /// Correlation peak code phase •
        /// </summary>
        public Nullable<double> CodePhase { get; set; }

        /// <summary>
        /// Estimated standard deviation of the code phase •
        /// </summary>
        public Nullable<double> CodePhaseStdDiv { get; set; }

        /// <summary>
        /// Pseudorange rate of the the satellite •
        /// </summary>
        public Nullable<double> RangeRate { get; set; }

        /// <summary>
        /// Estimated standard deviation of the pseudorange rate •
        /// </summary>
        public Nullable<double> RangeRateStdDiv { get; set; }

        /// <summary>
        /// Carrier phase of the satellite in [cycles] •
        /// </summary>
        public Nullable<double> Phase { get; set; }

        /// <summary>
        /// Estimated standard deviation of the carrier phase •
        /// </summary>
        public Nullable<double> PhaseStdDiv { get; set; }

        /// <summary>
        /// Power measurement in [dBHz] •
        /// </summary>
        public Nullable<double> Power { get; set; }

        /// <summary>
        /// Estimated standard deviation of the power measurement •
        /// </summary>
        public Nullable<double> PowerStdDiv { get; set; }

        /// <summary>
        /// On the matched fitler branch calculated continuously named doppler •
        /// </summary>
        public Nullable<double> CmcDoppler { get; set; }

        /// <summary>
        /// Estimated standard deviation of the matched fitler branch calculated continuously named doppler •
        /// </summary>
        public Nullable<double> CmcDopplerStdDiv { get; set; }

        /// <summary>
        /// Approximated time signals are sent by Satellites associated with the channel.
        /// </summary>
        public Nullable<double> SendTime { get; set; }

        /// <summary>
        /// Estimated standard deviation of the approximated time signals are sent by Satellides associated with the channel.
        /// </summary>
        public Nullable<double> SendTimeStdDiv { get; set; }

        /// <summary>
        /// Elevation
        /// </summary>
        public Nullable<double> Elevation { get; set; }

        /// <summary>
        /// Estimated standard deviation of the elevation
        /// </summary>
        public Nullable<double> ElevationStdDiv { get; set; }

        /// <summary>
        /// Azimuth
        /// </summary>
        public Nullable<double> Azimuth { get; set; }

        /// <summary>
        /// Estimated standard deviation of the azimuth
        /// </summary>
        public Nullable<double> AzimuthStdDiv { get; set; }

        /// <summary>
        /// Tropospheric delay •
        /// </summary>
        public Nullable<double> TropDelay { get; set; }

        /// <summary>
        /// Estimated standard deviation of the tropospheric delay •
        /// </summary>
        public Nullable<double> TropDelayStdDiv { get; set; }

        /// <summary>
        /// Estimated ionosphere delay.
        /// </summary>
        public Nullable<double> IonDelay { get; set; }

        /// <summary>
        /// Estimated standard deviation of the ionosphere delay •
        /// </summary>
        public Nullable<double> IonDelayStdDiv { get; set; }

        /// <summary>
        /// Modeled ionospheric delay (DSV value).
        /// </summary>
        public Nullable<double> IonModelDelay { get; set; }

        /// <summary>
        /// Estimated standard deviation of the modeled ionospheric delay (DSV value).
        /// </summary>
        public Nullable<double> IonModelDelayStdDiv { get; set; }

        /// <summary>
        /// Pseudorange Residuum •
        /// </summary>
        public Nullable<double> RangeResiduum { get; set; }

        /// <summary>
        /// Estimated standard deviation of the pseudorange residuum
        /// </summary>
        public Nullable<double> RangeResiduumStdDiv { get; set; }

        /// <summary>
        /// Pseudorange rate residuum
        /// </summary>
        public Nullable<double> RangeRateResiduum { get; set; }

        /// <summary>
        /// Estimated standard deviation of the range rate residuum.
        /// </summary>
        public Nullable<double> RangeRateResiduumStdDiv { get; set; }

        /// <summary>
        /// Code discriminator over complete tracking period •
        /// </summary>
        public Nullable<double> MeanCodeDisc { get; set; }

        /// <summary>
        /// Estimated standard deviation of the code discriminator over complete tracking period •
        /// </summary>
        public Nullable<double> MeanCodeDiscStdDiv { get; set; }

        /// <summary>
        /// Mean phase discriminator over complete tracking period •
        /// </summary>
        public Nullable<double> MeanDopplerDisc { get; set; }

        /// <summary>
        /// Estimated standard deviation of the mean phase discriminator over complete tracking period •
        /// </summary>
        public Nullable<double> MeanDopplerDiscStdDiv { get; set; }

        /// <summary>
        /// Range model accuracy
        /// </summary>
        public Nullable<double> RangeModelAccuracy { get; set; }

        /// <summary>
        /// Estimated standard deviation of the range model accuracy
        /// </summary>
        public Nullable<double> RangeModelAccuracyStdDiv { get; set; }

        /// <summary>
        /// Tracking locktime •
        /// </summary>
        public Nullable<double> Locktime { get; set; }

        /// <summary>
        /// Flag that indicates if a cycle slip has happened •
        /// </summary>
        public bool CycleSlip { get; set; }

        /// <summary>
        /// Flag that indicates if a phase lock is maintained •
        /// </summary>
        public bool PhaseLock { get; set; }

        /// <summary>
        /// Flag that indicates if code and carrier phase are are calculated with the Kalmanfilter •
        /// </summary>
        public bool Vector { get; set; }

        /// <summary>
        /// Flag
        /// Bit 0:
        ///   1: Data from Acquisition,
        ///   0: Data from Channel
        /// Bit 2-1: Channel State
        ///   10: Invalid,
        ///   01: Acq
        ///   00: Track
        /// Bit 3: Phase Reset
        ///   1: First PR after PhaseLossOfLock, CycleSplip or PR of combined signals
        ///   0: no PhaseReset (reset flag is kept until PCO in the same line!)
        ///
        /// Example values:
        ///   1: Data from Acquisition, Channel_Stte = Invalid; PhaseReset = 0; (channel not running (and not started))
        ///   5: Data from Acquisition, Channel_Stte = Acq; PhaseReset = 0; (running acqusition but not sent to channel)
        ///   7: Data from Acquisition, Channel_Stte = Acq; PhaseReset = 0; (first part of acqu data during re-initialization in channel)
        ///   9: data from Acqusition, Channel_State = Acq; PhaseReset = 0; etc. (second part of acqu during reinit in channel
        ///   0: Data from Channel, Channel_State = Track; PhaseRest = 0; (channel running in normal track state)
        ///   8: Data from Channel, Channel_State = Track; PhaseRest = 0; (track state reached during reinit in channel)
        /// </summary>
        public int Flag { get; set; }


        /// <summary>
        /// Receiver ID
        /// </summary>
        public int ReceiverId { get; set; }

        /// <summary>
        /// Constellation Identifier
        /// </summary>
        public int System { get; set; }

        /// <summary>
        /// Satellite Identifier
        /// </summary>
        public int Satellite { get; set; }

        /// <summary>
        /// Antenna Id
        /// </summary>
        public int AntennaId { get; set; }

        /// <summary>
        /// Antenna position, position information from the antenna Id positions, respectively RTCM (in textual format).
        /// </summary>
        public string Api { get; set; }

        /// <summary>
        /// Foreign key: to which epoch the channel data refers to.
        /// </summary>
        public EpochData EpochData { get; set; }

        /// <summary>
        /// Signal - Identifier
        /// </summary>
        public int Service { get; set; }


        /// <summary>
        /// Flag that indicates if no data information is in the tracking given.
        /// </summary>
        public bool DataFree { get; set; }

        /// <summary>
        /// Carrier phase sign of NotchCarrier F: Positive Phase Sequence R: Negative Phase Sequence C: CoR O: Other
        /// </summary>
        public Nullable<Int32> CarrierPhaseSign { get; set; }

        /// <summary>
        /// Carrier Frequency [Hz]
        /// </summary>
        public Nullable<Double> Frequency { get; set; }

        /// <summary>
        /// Flag that indicates if code slaving is active.
        /// </summary>
        public bool Slaving { get; set; }


        // Receiver Channel Position
        /// <summary>
        /// Flag indicating if data is valid.
        /// </summary>
        public bool IsPositionValid { get; set; }

        /// <summary>
        /// Receiver channel position components. They are only meaningful when IsPositionValid is
        /// true, since null and a stale value are both possible otherwise.
        /// </summary>
        public Nullable<double> PositionX { get; set; }

        /// <summary>
        /// Same rule as PositionX: read this only when IsPositionValid is set.
        /// </summary>
        public Nullable<double> PositionY { get; set; }

        /// <summary>
        /// Same rule as PositionX: read this only when IsPositionValid is set.
        /// </summary>
        public Nullable<double> PositionZ { get; set; }


        /// <summary>
        /// Flag indicating if data is valid.
        /// </summary>
        public bool IsVelocityValid { get; set; }

        /// <summary>
        /// Velocity components, only meaningful when IsVelocityValid is true. Keep the flag and the
        /// values in step when writing.
        /// </summary>
        public Nullable<double> VelocityX { get; set; }

        /// <summary>
        /// Same rule as VelocityX: read this only when IsVelocityValid is set.
        /// </summary>
        public Nullable<double> VelocityY { get; set; }

        /// <summary>
        /// Same rule as VelocityX: read this only when IsVelocityValid is set.
        /// </summary>
        public Nullable<double> VelocityZ { get; set; }


        // Q-Attitude (needed for AHRS, only for INS module)
        /// <summary>
        /// Flag indicating if data is valid.
        /// </summary>
        public bool IsQAttitudeValid { get; set; }

        /// <summary>
        /// First of four quaternion components. All four must be read together and only when
        /// IsQAttitudeValid is true, because a single component has no meaning on its own.
        /// </summary>
        public Nullable<double> QAttitude1 { get; set; }

        /// <summary>
        /// Second quaternion component; see QAttitude1.
        /// </summary>
        public Nullable<double> QAttitude2 { get; set; }

        /// <summary>
        /// Third quaternion component; see QAttitude1.
        /// </summary>
        public Nullable<double> QAttitude3 { get; set; }

        /// <summary>
        /// Fourth quaternion component; see QAttitude1.
        /// </summary>
        public Nullable<double> QAttitude4 { get; set; }


        /// <summary>
        /// Accuracy of position in [m]
        /// </summary>
        public Nullable<double> PositionAccuracy { get; set; }

        /// <summary>
        /// Accuracy of Velocity in [m/s]
        /// </summary>
        public Nullable<double> VelocityAccuracy { get; set; }


        // correlator data
        /// <summary>
        /// Collection of all MultiCorrelationData objects for this chanel.
        /// </summary>
        public List<MultiCorrelationData> MultiCorrelationData { get; set; } = new List<MultiCorrelationData>();

        /// <summary>
        /// Collection of DiscriminatorData - objects associated with this channel.
        /// </summary>
        public List<DiscriminatorData> DiscriminatorData { get; set; } = new List<DiscriminatorData>();
    }
}
