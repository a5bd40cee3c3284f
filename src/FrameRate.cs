namespace CameraRemotePCSync
{
    /// <summary>
    /// フレームレート
    /// </summary>
    public enum FrameRate
    {
        /// <summary>
        /// 150ms
        /// </summary>
        FR_150 = 150,
        /// <summary>
        /// 250ms
        /// </summary>
        FR_250 = 250,
        /// <summary>
        /// 450ms
        /// </summary>
        FR_450 = 450,
        /// <summary>
        /// 950ms
        /// </summary>
        FR_950 = 950
    }
}
