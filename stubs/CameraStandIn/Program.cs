/*
 * Stand-in for the camera app of a phone, which can't be had here. It listens on 127.0.0.1 at a
 * port and takes one PC at a time, over Wi-Fi's TCP or the Bluetooth stand-in's TCP link.
 * - It prints every line that the PC sends.
 * - While previewing it sends the image file, read from disk each time, about once a second as
 *   "DATASTART:::<length>:::<width>:::<height>" and then the bytes. It starts previewing when a PC
 *   connects and on "13", pauses on "21" and stops on "16".
 * - Each line typed on standard input goes to the PC as it is. "@<path>" in such a line stands
 *   for the byte length of that file, and the file's bytes follow the line.
 * Usage: CameraStandIn <port> <image file>
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace CameraStandIn
{
    static class Program
    {
        private static readonly object mSendLock = new object();
        private static NetworkStream mStream = null;
        private static volatile bool mPreviewing = false;
        private static string mImagePath;

        static int Main(string[] args)
        {
            int port;
            if (args.Length != 2 || !int.TryParse(args[0], out port))
            {
                Console.Error.WriteLine("Usage: CameraStandIn <port> <image file>");
                return 2;
            }
            mImagePath = args[1];
            TcpListener listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Console.WriteLine("Camera stand-in listening on 127.0.0.1:" + port);

            new Thread(ReadInput) { IsBackground = true }.Start();
            new Thread(SendPreview) { IsBackground = true }.Start();
            while (true)
            {
                TcpClient client = listener.AcceptTcpClient();
                Console.WriteLine("PC connected: " + client.Client.RemoteEndPoint);
                lock (mSendLock)
                {
                    mStream = client.GetStream();
                }
                mPreviewing = true;
                ReadCommands(client);
                lock (mSendLock)
                {
                    mStream = null;
                }
                mPreviewing = false;
                client.Close();
                Console.WriteLine("PC disconnected.");
            }
        }

        private static void ReadCommands(TcpClient client)
        {
            try
            {
                StreamReader reader = new StreamReader(client.GetStream(), Encoding.UTF8);
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    if (line.Length == 0)
                    {
                        continue;
                    }
                    Console.WriteLine("PC: " + line);
                    if (line == "13")
                    {
                        mPreviewing = true;
                    }
                    else if (line == "21" || line == "16")
                    {
                        mPreviewing = false;
                    }
                }
            }
            catch (IOException)
            {
            }
        }

        private static void SendPreview()
        {
            while (true)
            {
                Thread.Sleep(1000);
                if (!mPreviewing)
                {
                    continue;
                }
                try
                {
                    byte[] data = File.ReadAllBytes(mImagePath);
                    Size size;
                    using (Image image = Image.FromStream(new MemoryStream(data)))
                    {
                        size = image.Size;
                    }
                    Send("DATASTART:::" + data.Length + ":::" + size.Width + ":::" + size.Height, new List<byte[]> { data });
                }
                catch (Exception ex)
                {
                    Console.Error.WriteLine("Preview not sent: " + ex.Message);
                }
            }
        }

        private static void ReadInput()
        {
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                try
                {
                    List<byte[]> files = new List<byte[]>();
                    string[] parts = line.Split(new string[] { ":::" }, StringSplitOptions.None);
                    for (int i = 0; i < parts.Length; i++)
                    {
                        if (parts[i].StartsWith("@"))
                        {
                            byte[] data = File.ReadAllBytes(parts[i].Substring(1));
                            files.Add(data);
                            parts[i] = data.Length.ToString();
                        }
                    }
                    if (!Send(string.Join(":::", parts), files))
                    {
                        Console.Error.WriteLine("No PC connected.");
                    }
                }
                catch (Exception ex)
                {
                    Console.Error.WriteLine("Not sent: " + ex.Message);
                }
            }
        }

        private static bool Send(string line, List<byte[]> files)
        {
            lock (mSendLock)
            {
                if (mStream == null)
                {
                    return false;
                }
                try
                {
                    byte[] bytes = Encoding.UTF8.GetBytes(line + "\r\n");
                    mStream.Write(bytes, 0, bytes.Length);
                    foreach (byte[] data in files)
                    {
                        mStream.Write(data, 0, data.Length);
                    }
                    return true;
                }
                catch (IOException)
                {
                    return false;
                }
            }
        }
    }
}
