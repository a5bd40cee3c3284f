using System;

namespace CameraRemotePCSync
{
    /// <summary>
    /// メッセージイベント
    /// </summary>
    public delegate void MessageEventHandler(object sender, MessageEventArgs e);

    public class MessageEventArgs : EventArgs
    {
        public MessageEventArgs(string message)
        {
            Message = message;
        }

        public string Message { get; private set; }
    }
}
