namespace CameraRemotePCSync
{
    /// <summary>
    /// Kinds of data received. Each value is the code Wi-Fi uses for the same message.
    /// </summary>
    public enum ReceivedDataType
    {
        PreviewImageInfo = 9,
        PhotoResult = 14,
        FileContent = 26,
        VideoResult = 36,
        CamSettings = 50,
        ZoomResultAE = 73,
        Folders = 95,
        WifiInfo = 101,
        SettingsResult = 200,
        EvInfo = 2100,
        FocusInfo = 2101,
        BatteryDisk = 2104
    }
}
