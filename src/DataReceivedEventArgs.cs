namespace CameraRemotePCSync
{
    /// <summary>
    /// データ受信イベント
    /// </summary>
    public delegate void DataReceivedEventHandler(object sender, DataReceivedEventArgs e);
}
