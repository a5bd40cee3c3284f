namespace CameraRemotePCSync
{
    /// <summary>
    /// タッチ位置ぎめ
    /// </summary>
    public delegate void TouchPositionEventHandler(object sender, TouchPositionEventArgs e);
}
