using System;
using System.Data.Entity;
using System.Linq;

namespace MuSNAT.DataModel.Models
{
    /// <summary>
    /// This class models the discriminator data message sent from the calculation layer to the scheduler in the COREv2.
    /// </summary>
    /// <remarks>
    /// CORE output Contract - Section 2.3.9.6 - Record Code 6 = Discriminator Data
    /// </remarks>
    public class DiscriminatorData
    {
        /// <summary>
        /// Surrogate primary key assigned by the database. Each row belongs to one ChannelData
        /// through the ChannelData navigation property, and many rows can share one channel.
        /// </summary>
        public ulong Id { get; set; }

        /// <summary>
        /// Id of the receiver/antenna
        /// </summary>
        public Int32 ReceiverId { get; set; }

        /// <summary>
        /// Satellite / sender / transmitter id
        /// </summary>
        public Int32 Satellite { get; set; }

        /// <summary>
        /// GNSS id
        /// </summary>
        public Int32 System { get; set; }


        // "Discriminator" Errors
        /// <summary>
        /// Code discriminator error
        /// </summary>
        public Nullable<double> DllError { get; set; }

        /// <summary>
        /// Phase discriminator error [cycles]
        /// </summary>
        public Nullable<double> PllError { get; set; }

        /// <summary>
        /// Frequency discriminator error [Hertz]
        /// </summary>
        public Nullable<double> FllError { get; set; }


        /// <summary>
        /// Epoch timestamp of the receiver
        /// </summary>
        public double Timetag { get; set; }


        /// <summary>
        /// P-signal
        /// </summary>
        public Nullable<double> PromptDataReal { get; set; }

        /// <summary>
        /// P-signal
        /// </summary>
        public Nullable<double> PromptDataImag { get; set; }

        /// <summary>
        /// Pilot signal Ip (pilot) / Ii for L2C -> Ceiling convention when eps1/eps3 > 1
        /// </summary>
        public Nullable<double> PromptPilotReal { get; set; }

        /// <summary>
        /// Pilot signal Qp (pilot) / Qi for L2C -> Ceiling convention when eps1/eps3 > 1
        /// </summary>
        public Nullable<double> PromptPilotImag { get; set; }


        /// <summary>
        /// Instantaneous Cn/0 in [Hz]
        /// </summary>
        public Nullable<double> InstantCn0 { get; set; }


        /// <summary>
        /// Not in documentation!
        /// </summary>
        public Nullable<Int32> SentTimeWeek { get; set; }

        /// <summary>
        /// Not in documentation!
        /// </summary>
        public Nullable<double> SentTimeSec { get; set; }

        /// <summary>
        /// Foreign key because a ChannelData has a collection of DiscriminatorData objects
        /// </summary>
        public ChannelData ChannelData { get; set; }
    }
}
