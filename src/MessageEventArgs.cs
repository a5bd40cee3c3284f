namespace CameraRemotePCSync
{
    /// <summary>
    /// メッセージイベント
    /// </summary>
    public delegate void MessageEventHandler(object sender, MessageEventArgs e);
}
