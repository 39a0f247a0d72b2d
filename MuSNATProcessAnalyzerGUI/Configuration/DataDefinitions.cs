/*
 * Holds fixed lookup tables describing the data fields of each source table: an ordered list of
 * field names per table, a display unit per field name, and the name of a companion StdDiv field.
 * The three methods share no state and can be called in any order. The strings returned by
 * GetAvailableFields are the same ones GetUnit and GetStdDivField switch on, so a name can be
 * passed straight from the first to the others. Both lookups go by name alone, so a name listed
 * under several tables gets the same answer for each of them.
 */
using System;

namespace MuSNATProcessAnalyzerGUI.Configuration
{
    public static class DataDefinitions
    {
        /// <summary>
        /// Each member has an explicit number from 0 to 6, so adding or reordering members leaves
        /// existing numbers unchanged; GetAvailableFields needs a case for every member.
        /// </summary>
        public enum SourceTable
        {
            EpochData = 0,
            ChannelData = 1,
            SensorRecord = 2,
            AuxiliaryPosition = 3,
            DiscriminatorData = 4,
            GnssIns = 5,
            RTKLib = 6
        }

        /// <summary>
        /// Builds a new array on every call, so a caller may sort or change the result without
        /// affecting later calls. Names come back in the order written here.
        /// </summary>
        public static string[] GetAvailableFields(SourceTable table)
        {
            switch (table)
            {
                case SourceTable.EpochData:
                    return new[]
                    {
                        "EastVelocity", "GpsSec", "GpsWeek", "Height", "HeightVelocity", "IsPositionValid",
                        "IsVelocityValid", "Latitude", "Longitude", "NorthVelocity", "ReceiverClockDrift",
                        "ReceiverClockError"
                    };
                // GnssIns, RTKLib and AuxiliaryPosition share many names such as Latitude, Height
                // and NSource; because the other lookups take only the name, Height is reported in
                // m whichever of these tables it came from.
                case SourceTable.GnssIns:
                    return new[]
                    {
                        "Latitude", "Longitude", "Height", "PositionAccuracy", "NorthVelocity", "EastVelocity",
                        "HeightVelocity", "VelocityAccuracy", "Roll", "Pitch", "Yaw", "AmbiguityResRatio",
                        "AccBiasX", "AccBiasY", "AccBiasZ", "GyroBiasX", "GyroBiasY", "GyroBiasZ",
                        "PosResN", "PosResE", "PosResU", "VelResN", "VelResE", "VelResU",
                        "L1CodePhaseResidual", "L1CarrierPhaseResidual", "L2CodePhaseResidual",
                        "L2CarrierPhaseResidual", "L5CodePhaseResidual", "L5CarrierPhaseResidual",
                        "NSource", "IsPositionValid", "IsVelocityValid"
                    };
                case SourceTable.RTKLib:
                    return new[]
                    {
                        "NSource", "IsPositionValid", "Latitude", "Longitude", "Height", "IsVelocityValid",
                        "NorthVelocity", "EastVelocity", "HeightVelocity", "AmbiguityResRatio",
                        "L1CodePhaseResidual", "L1CarrierPhaseResidual", "L2CodePhaseResidual",
                        "L2CarrierPhaseResidual", "L5CodePhaseResidual", "L5CarrierPhaseResidual",
                        "PositionAccuracy"
                    };
                // This is the only table whose names GetStdDivField maps to a companion field.
                case SourceTable.ChannelData:
                    return new[]
                    {
                        "Azimuth", "CmcDoppler", "CodePhase", "CycleSlip", "Elevation", "Flag", "IonDelay",
                        "IonModelDelay", "Locktime", "MeanCodeDisc", "MeanDopplerDisc", "Phase", "PhaseLock",
                        "Power", "Range", "RangeModelAccuracy", "RangeNco", "RangeRate", "RangeRateResiduum",
                        "RangeResiduum", "Satellite", "SendTime", "System", "TropDelay", "Vector"
                    };
                // GetUnit gives m/s² for the accelerometer axes and rad/s for the rotation rates,
                // while SampleCounter has no unit and yields null.
                case SourceTable.SensorRecord:
                    return new[]
                    {
                        "AccelorometerX", "AccelorometerY", "AccelorometerZ", "RotationRateX", "RotationRateY",
                        "RotationRateZ", "SampleCounter"
                    };
                case SourceTable.AuxiliaryPosition:
                    return new[]
                    {
                        "Latitude", "Longitude", "Height", "PositionAccuracy", "NorthVelocity", "EastVelocity",
                        "HeightVelocity", "AmbiguityResRatio", "L1CodePhaseResidual", "L1CarrierPhaseResidual",
                        "L2CodePhaseResidual", "L2CarrierPhaseResidual", "L5CodePhaseResidual",
                        "L5CarrierPhaseResidual", "NSource", "IsPositionValid", "IsVelocityValid"
                    };
                // GetUnit gives cycles, subchips and Hz for PllError, DllError and FllError; the
                // prompt real and imaginary parts have no unit.
                case SourceTable.DiscriminatorData:
                    return new[]
                    {
                        "PllError", "DllError", "FllError", "PromptDataReal", "PromptDataImag", "PromptPilotReal",
                        "PromptPilotImag"
                    };
                // Reached only when an integer outside 0 to 6 is cast to SourceTable, for example
                // (SourceTable)7, since every named member has a case above.
                default:
                    throw new ArgumentOutOfRangeException(nameof(table), table, null);
            }
        }

        /// <summary>
        /// Matches the exact, case-sensitive name. Listed fields without a unit, such as Satellite,
        /// CycleSlip, NSource or IsPositionValid, fall through to null, as do unknown names and a
        /// null argument.
        /// </summary>
        public static string GetUnit(string fieldName)
        {
            switch (fieldName)
            {
                case "GpsSec":
                case "Locktime":
                case "ReceiverClockError":
                    return "µs";
                // The clock drift is the rate of change of ReceiverClockError, hence µs per second
                // rather than plain µs.
                case "ReceiverClockDrift":
                    return "µs/s";
                case "CodePhase":
                case "Height":
                case "IonDelay":
                case "IonModelDelay":
                case "L1CarrierPhaseResidual":
                case "L1CodePhaseResidual":
                case "L2CarrierPhaseResidual":
                case "L2CodePhaseResidual":
                case "L5CarrierPhaseResidual":
                case "L5CodePhaseResidual":
                case "MeanCodeDisc":
                case "PositionAccuracy":
                case "Range":
                case "RangeModelAccuracy":
                case "RangeNco":
                case "RangeResiduum":
                case "TropDelay":
                case "PosResN":
                case "PosResE":
                case "PosResU":
                    return "m";
                case "EastVelocity":
                case "HeightVelocity":
                case "MeanDopplerDisc":
                case "NorthVelocity":
                case "RangeRate":
                case "RangeRateResiduum":
                case "VelResN":
                case "VelResE":
                case "VelResU":
                case "VelocityAccuracy":
                    return "m/s";
                case "AccelorometerX":
                case "AccelorometerY":
                case "AccelorometerZ":
                case "AccBiasX":
                case "AccBiasY":
                case "AccBiasZ":
                    return "m/s²";
                case "Azimuth":
                case "Elevation":
                case "Latitude":
                case "Longitude":
                case "Roll":
                case "Pitch":
                case "Yaw":
                    return "deg";
                case "RotationRateX":
                case "RotationRateY":
                case "RotationRateZ":
                case "GyroBiasX":
                case "GyroBiasY":
                case "GyroBiasZ":
                    return "rad/s";
                case "Phase":
                case "PllError":
                    return "cycles";
                case "CmcDoppler":
                case "FllError":
                    return "Hz";
                case "Power":
                    return "dBHz";
                case "DllError":
                    return "subchips";
                default:
                    return null;
            }
        }

        /// <summary>
        /// Returns the name of the companion StdDiv field by appending the suffix, for example
        /// "Range" becomes "RangeStdDiv". Every name listed is a ChannelData field, so names from
        /// other tables, including shared ones like Height, give null.
        /// </summary>
        public static string GetStdDivField(string fieldName)
        {
            switch (fieldName)
            {
                case "Azimuth":
                case "CmcDoppler":
                case "CodePhase":
                case "Elevation":
                case "IonDelay":
                case "IonModelDelay":
                case "MeanCodeDisc":
                case "MeanDopplerDisc":
                case "Phase":
                case "Power":
                case "Range":
                case "RangeModelAccuracy":
                case "RangeNco":
                case "RangeRate":
                case "RangeRateResiduum":
                case "RangeResiduum":
                // SendTime gets a companion name here even though GetUnit returns null for it.
                case "SendTime":
                case "TropDelay":
                    // The name is built by concatenation rather than looked up, so adding a case
                    // above is enough to give a field a companion; nothing here checks that the
                    // resulting name exists in any list.
                    return fieldName + "StdDiv";
                // Also covers ChannelData fields without a companion, such as CycleSlip,
                // Satellite, System or Vector.
                default:
                    return null;
            }
        }
    }
}
