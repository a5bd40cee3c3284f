using System;

namespace CameraRemotePCSync
{
    /// <summary>
    /// データ受信イベント
    /// </summary>
    public delegate void DataReceivedEventHandler(object sender, DataReceivedEventArgs e);

    /// <summary>
    /// Wi-Fi passes the message code as an int, Bluetooth as a ReceivedDataType; both mean the
    /// same message, so one handler serves both links.
    /// </summary>
    public class DataReceivedEventArgs : EventArgs
    {
        public DataReceivedEventArgs(int type, string message, byte[] data, int result)
            : this((ReceivedDataType)type, message, data, result)
        {
        }

        public DataReceivedEventArgs(ReceivedDataType type, string message)
            : this(type, message, null, 0)
        {
        }

        public DataReceivedEventArgs(ReceivedDataType type, string message, byte[] data)
            : this(type, message, data, 0)
        {
        }

        public DataReceivedEventArgs(ReceivedDataType type, string message, byte[] data, int result)
        {
            DataType = type;
            Message = message;
            Data = data;
            Result = result;
        }

        public ReceivedDataType DataType { get; private set; }
        public string Message { get; private set; }
        public byte[] Data { get; private set; }
        public int Result { get; private set; }
    }
}
