using System.Data.Entity;

namespace MuSNAT.DataModel.Models
{
    /// <summary>
    /// This class is used to model the information containd in a video frame in it's binary
    /// rather the it's meta format
    /// </summary>
    public class VideoImage
    {
        /// <summary>
        /// Surrogate primary key assigned by the database. PixelDataRGB24 holds the raw frame; with
        /// three bytes per pixel, a 640 by 480 frame is 921600 bytes.
        /// </summary>
        public ulong Id { get; set; }

        /// <summary>
        /// Image dimensions width
        /// </summary>
        public int Width { get; set; }

        /// <summary>
        /// Image dimenstions height
        /// </summary>
        public int Height { get; set; }

        /// <summary>
        /// Actual pixel information of the snapshot
        /// </summary>
        /// <remarks>
        ///     Format defined in VideoPixelFormat comes with CORE.modules.VideoDevice
        ///     Data is stored in MySQL as longblob
        /// </remarks>
        public byte[] PixelDataRGB24 { get; set; }

        /// <summary>
        /// GPS Timestamp when frame was recorded
        /// </summary>
        public double Timetag { get; set; }


        /// <summary>
        /// Required navigation for the one-to-one link with EpochData. EpochData.VideoImage is the
        /// other end of the same relationship.
        /// </summary>
        public EpochData EpochData { get; set; } // foreign key: we have a one to one relationship with epoch object hence we can define the image here...
    }
}
