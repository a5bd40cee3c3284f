/*
 * Plays the phone's side of a link in tests. The listener starts on a free loopback port in the
 * constructor. Accept takes one connection and starts a background reader that queues each line
 * with text, which tests take with ReadLine; they push lines and bytes with Send or Write. Closed
 * is set when that reader ends, which is how a test sees that the PC dropped the link. Send, Write
 * and CloseLink need Accept to have run first, because mStream and mClient are only set there.
 */
using System;
using System.Collections.Concurrent;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace CameraRemotePCSync.Tests
{
    /// <summary>
    /// The phone's side of a link in a test: listens on 127.0.0.1, reads the PC's lines and sends
    /// lines and bytes as the camera app does.
    /// </summary>
    internal sealed class FakeCamera : IDisposable
    {
        /// <summary>
        /// Port 0 lets the system choose a free port, which Port reads back after Start, so each
        /// FakeCamera listens on its own port.
        /// </summary>
        private readonly TcpListener mListener = new TcpListener(IPAddress.Loopback, 0);
        private readonly BlockingCollection<string> mLines = new BlockingCollection<string>();
        private TcpClient mClient;
        private NetworkStream mStream;

        public FakeCamera()
        {
            mListener.Start();
            Port = ((IPEndPoint)mListener.LocalEndpoint).Port;
        }

        public int Port { get; private set; }

        /// <summary>
        /// Set when the PC closed the link.
        /// </summary>
        public readonly ManualResetEvent Closed = new ManualResetEvent(false);

        public void Accept()
        {
            mClient = mListener.AcceptTcpClient();
            mStream = mClient.GetStream();
            StreamReader reader = new StreamReader(mStream, Encoding.UTF8);
            new Thread(delegate ()
            {
                try
                {
                    string line;
                    while ((line = reader.ReadLine()) != null)
                    {
                        // Blank lines are skipped, so ReadLine only gives lines that carry text.
                        if (line.Length > 0)
                        {
                            mLines.Add(line);
                        }
                    }
                }
                catch (IOException)
                {
                }
                catch (ObjectDisposedException)
                {
                }
                // The reader gets here at end of stream or after an IO or dispose error, so Closed
                // marks the link ending from either side.
                Closed.Set();
            }) { IsBackground = true }.Start();
        }

        /// <summary>
        /// Sends a line and its bytes in one write, so that they reach the PC together.
        /// </summary>
        public void Send(string line, byte[] data = null)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(line + "\r\n");
            // Putting the header and the data in one buffer makes a single Write, so the bytes
            // follow their line directly.
            Write(data == null ? bytes : bytes.Concat(data).ToArray());
        }

        public void Write(byte[] data)
        {
            mStream.Write(data, 0, data.Length);
        }

        public string ReadLine()
        {
            string line;
            // This waits up to 10 seconds and gives null instead of throwing, so a test's
            // Assert.Equal reports the missing line as null.
            return mLines.TryTake(out line, 10000) ? line : null;
        }

        public void CloseLink()
        {
            mClient.Close();
        }

        public void Dispose()
        {
            if (mClient != null)
            {
                mClient.Close();
            }
            mListener.Stop();
        }

        public static byte[] Png(int width, int height)
        {
            using (Bitmap bitmap = new Bitmap(width, height))
            using (MemoryStream stream = new MemoryStream())
            {
                bitmap.SetPixel(0, 0, Color.Red);
                bitmap.Save(stream, ImageFormat.Png);
                return stream.ToArray();
            }
        }

        public static string Preview(byte[] png, int width, int height)
        {
            return "DATASTART:::" + png.Length + ":::" + width + ":::" + height;
        }
    }
}
