namespace CameraRemotePCSync
{
    /// <summary>
    /// サーバー側から受信したデータの処理方法
    /// </summary>
    public enum ReceivedAction
    {
        /// <summary>
        /// 未指定
        /// </summary>
        None,
        /// <summary>
        /// ライブビュー
        /// </summary>
        Preview,
        /// <summary>
        /// カメラ設定反映
        /// </summary>
        CameraSetting,
        /// <summary>
        /// カメラファイル
        /// </summary>
        FileContent,
        /// <summary>
        /// 撮影設定反映
        /// </summary>
        SettingsResult,
        /// <summary>
        /// 撮影実行結果
        /// </summary>
        PhotoResult,
        /// <summary>
        /// 撮影停止
        /// </summary>
        Stop,
        /// <summary>
        /// 光学ズーム結果
        /// </summary>
        ZoomResult,
       /// <summary>
        /// カメラフォルダ内ファイル一覧
        /// </summary>
        FolderFiles,
        /// <summary>
        /// ライブビュー ファイルアクション
        /// </summary>
        FileAction,
        /// <summary>
        /// 動画実行結果
        /// </summary>
        VideoResult,
        /// <summary>
        /// Wifi更新結果
        /// </summary>
        WifiResult,
        /// <summary>
        /// ピント位置確認
        /// </summary>
        FocusInfo = 20,
        /// <summary>
        /// 露出補正値取得
        /// </summary>
        EvInfo = 21,
        /// <summary>
        /// バッテリー電量
        /// </summary>
        BatteryDisk = 22
    }
}
