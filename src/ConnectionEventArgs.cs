using System;

namespace CameraRemotePCSync
{
    /// <summary>
    /// 接続イベント
    /// </summary>
    public delegate void ConnectionEventHandler(object sender, ConnectionEventArgs e);

    public class ConnectionEventArgs : EventArgs
    {
        public ConnectionEventArgs(ConnectionStatus status, string message)
        {
            Status = status;
            Message = message;
        }

        public ConnectionStatus Status { get; private set; }
        public string Message { get; private set; }
    }
}
