namespace CameraRemotePCSync
{
    /// <summary>
    /// 接続状態
    /// </summary>
    public enum ConnectionStatus
    {
        /// <summary>
        /// 不明
        /// </summary>
        None,
        /// <summary>
        /// 接続中
        /// </summary>
        Connecting,
        /// <summary>
        /// 接続済み
        /// </summary>
        Connected,
        /// <summary>
        /// 接続切れ
        /// </summary>
        LostConnection,
        /// <summary>
        /// 接続失敗
        /// </summary>
        FailedToConnect,
        /// <summary>
        /// 処理不能エラー
        /// </summary>
        UnknownError
    }
}
