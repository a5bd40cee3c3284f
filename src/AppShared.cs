using System;
using System.Drawing;
using System.IO;

namespace CameraRemotePCSync
{
    /// <summary>
    /// State and helpers shared by the links, the preview panels and the main window.
    /// </summary>
    public static class AppShared
    {
        /// <summary>
        /// RFCOMM service of the camera app; the phone must offer the same id.
        /// </summary>
        public static readonly Guid OurServiceClassId = new Guid("6c3b0a52-8f3d-4e0a-9a57-2f1c44b7d8e1");
        public static readonly string OurServiceName = "Camera Remote Service";

        public static Image PreviewImage = null;
        public static Image PreviewImagePrevious = null;

        /// <summary>
        /// Decodes an image; null for null or undecodable bytes.
        /// </summary>
        public static Image byteArrayToImage(byte[] data)
        {
            if (data == null)
            {
                return null;
            }
            try
            {
                using (MemoryStream stream = new MemoryStream(data))
                using (Image image = Image.FromStream(stream))
                {
                    // The copy no longer needs the stream, which GDI+ would otherwise keep.
                    return new Bitmap(image);
                }
            }
            catch (Exception)
            {
                return null;
            }
        }

        public class PreviewData
        {
            public DateTime StartDateTime;
            public DateTime CompletedDateTime;
            public bool Completed;
            public byte[] ImageData;

            /// <summary>
            /// Milliseconds from start to completion.
            /// </summary>
            public int GetDataDuration()
            {
                return (int)CompletedDateTime.Subtract(StartDateTime).TotalMilliseconds;
            }
        }
    }
}
