namespace CameraRemotePCSync
{
    /// <summary>
    /// 接続イベント
    /// </summary>
    public delegate void ConnectionEventHandler(object sender, ConnectionEventArgs e);
}
