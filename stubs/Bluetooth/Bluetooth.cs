/*
 * Stand-in for 32feet.NET (InTheHand.Net.Bluetooth 4.2.5), for machines with no Bluetooth radio.
 * It holds only the members that CameraRemotePCSync calls, with the package's signatures. Its
 * "RFCOMM" link is a TCP connection on this machine (127.0.0.1) to the port named by the
 * environment variable CAMERA_BLUETOOTH_PORT, where the camera stand-in listens; the device
 * address and the service id only name the link.
 */
using System;
using System.Globalization;
using System.Net;
using System.Net.Sockets;

namespace InTheHand.Net
{
    public class BluetoothAddress
    {
        private BluetoothAddress()
        {
        }

        /// <summary>
        /// Takes twelve hex digits, alone or in pairs split by ':' or '-'.
        /// </summary>
        public static BluetoothAddress Parse(string bluetoothString)
        {
            if (bluetoothString == null)
            {
                throw new ArgumentNullException("bluetoothString");
            }
            string digits = bluetoothString.Replace(":", "").Replace("-", "");
            ulong value;
            if (digits.Length != 12 || (bluetoothString.Length != 12 && bluetoothString.Length != 17)
                || !ulong.TryParse(digits, NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out value))
            {
                throw new FormatException("Invalid Bluetooth address: " + bluetoothString);
            }
            return new BluetoothAddress();
        }
    }

    public sealed class BluetoothEndPoint : EndPoint
    {
    }
}

namespace InTheHand.Net.Sockets
{
    public sealed class BluetoothClient
    {
        internal const string PortVariable = "CAMERA_BLUETOOTH_PORT";

        private TcpClient mTcpClient;

        public BluetoothClient()
        {
        }

        internal BluetoothClient(TcpClient tcpClient)
        {
            mTcpClient = tcpClient;
        }

        public Socket Client
        {
            get { return mTcpClient == null ? null : mTcpClient.Client; }
        }

        /// <summary>
        /// Connects to the port of CAMERA_BLUETOOTH_PORT on this machine. Without that setting
        /// the address is not available, as when no radio reaches the device.
        /// </summary>
        public void Connect(BluetoothAddress address, Guid service)
        {
            if (address == null)
            {
                throw new ArgumentNullException("address");
            }
            int port = GetPort();
            TcpClient tcpClient = new TcpClient(AddressFamily.InterNetwork);
            tcpClient.Connect(IPAddress.Loopback, port);
            mTcpClient = tcpClient;
        }

        public NetworkStream GetStream()
        {
            if (mTcpClient == null)
            {
                throw new InvalidOperationException("Not connected.");
            }
            return mTcpClient.GetStream();
        }

        public void Close()
        {
            if (mTcpClient != null)
            {
                mTcpClient.Close();
            }
        }

        internal static int GetPort()
        {
            int port;
            if (!int.TryParse(Environment.GetEnvironmentVariable(PortVariable), out port)
                || port <= 0 || port > 65535)
            {
                throw new SocketException((int)SocketError.AddressNotAvailable);
            }
            return port;
        }
    }

    public sealed class BluetoothListener
    {
        private readonly TcpListener mListener;

        public BluetoothListener(Guid service)
        {
            mListener = new TcpListener(IPAddress.Loopback, BluetoothClient.GetPort());
        }

        public string ServiceName { get; set; }

        public void Start()
        {
            mListener.Start();
        }

        public BluetoothClient AcceptBluetoothClient()
        {
            return new BluetoothClient(mListener.AcceptTcpClient());
        }
    }
}
