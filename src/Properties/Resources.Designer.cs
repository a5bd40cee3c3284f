namespace CameraRemotePCSync.Properties {
    /// <summary>
    ///   ローカライズされた文字列などを検索するための、厳密に型指定されたリソース クラスです。
    /// </summary>
    // このクラスは StronglyTypedResourceBuilder クラスが ResGen
    // または Visual Studio のようなツールを使用して自動生成されました。
    // メンバーを追加または削除するには、.ResX ファイルを編集して、/str オプションと共に
    // ResGen を実行し直すか、または VS プロジェクトをビルドし直します。
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        /// <summary>
        ///   このクラスで使用されているキャッシュされた ResourceManager インスタンスを返します。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("CameraRemotePCSync.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   厳密に型付けされたこのリソース クラスを使用して、すべての resource lookup の
        ///   現在のスレッドの CurrentUICulture プロパティをオーバーライドします。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static global::System.Drawing.Icon AppIcon {
            get {
                object obj = ResourceManager.GetObject("AppIcon", resourceCulture);
                return ((global::System.Drawing.Icon)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap background_black {
            get {
                object obj = ResourceManager.GetObject("background_black", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap background_black1 {
            get {
                object obj = ResourceManager.GetObject("background_black1", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap background_blue {
            get {
                object obj = ResourceManager.GetObject("background_blue", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap background_orange {
            get {
                object obj = ResourceManager.GetObject("background_orange", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap background_yellow {
            get {
                object obj = ResourceManager.GetObject("background_yellow", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap bookadddelete {
            get {
                object obj = ResourceManager.GetObject("bookadddelete", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap booknext {
            get {
                object obj = ResourceManager.GetObject("booknext", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap bookprev {
            get {
                object obj = ResourceManager.GetObject("bookprev", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap btn_bluetooth_down {
            get {
                object obj = ResourceManager.GetObject("btn_bluetooth_down", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap btn_bluetooth_up {
            get {
                object obj = ResourceManager.GetObject("btn_bluetooth_up", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap btn_camera_a_down {
            get {
                object obj = ResourceManager.GetObject("btn_camera_a_down", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap btn_camera_a_up {
            get {
                object obj = ResourceManager.GetObject("btn_camera_a_up", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap btn_camera_b_down {
            get {
                object obj = ResourceManager.GetObject("btn_camera_b_down", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap btn_camera_b_up {
            get {
                object obj = ResourceManager.GetObject("btn_camera_b_up", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap btn_connect_down {
            get {
                object obj = ResourceManager.GetObject("btn_connect_down", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap btn_connect_up {
            get {
                object obj = ResourceManager.GetObject("btn_connect_up", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap btn_default_transparent_normal_9 {
            get {
                object obj = ResourceManager.GetObject("btn_default_transparent_normal_9", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap btn_download_down {
            get {
                object obj = ResourceManager.GetObject("btn_download_down", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap btn_download_up {
            get {
                object obj = ResourceManager.GetObject("btn_download_up", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap btn_folder_up {
            get {
                object obj = ResourceManager.GetObject("btn_folder_up", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap btn_minus_down {
            get {
                object obj = ResourceManager.GetObject("btn_minus_down", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap btn_minus_up {
            get {
                object obj = ResourceManager.GetObject("btn_minus_up", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap btn_photo_down {
            get {
                object obj = ResourceManager.GetObject("btn_photo_down", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap btn_photo_up {
            get {
                object obj = ResourceManager.GetObject("btn_photo_up", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap btn_plus_down {
            get {
                object obj = ResourceManager.GetObject("btn_plus_down", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap btn_plus_up {
            get {
                object obj = ResourceManager.GetObject("btn_plus_up", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap btn_record_up {
            get {
                object obj = ResourceManager.GetObject("btn_record_up", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap btn_refresh_down {
            get {
                object obj = ResourceManager.GetObject("btn_refresh_down", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap btn_refresh_up {
            get {
                object obj = ResourceManager.GetObject("btn_refresh_up", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap btn_save_location_up {
            get {
                object obj = ResourceManager.GetObject("btn_save_location_up", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap btn_settings_down {
            get {
                object obj = ResourceManager.GetObject("btn_settings_down", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap btn_settings_up {
            get {
                object obj = ResourceManager.GetObject("btn_settings_up", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap btn_square_white_down {
            get {
                object obj = ResourceManager.GetObject("btn_square_white_down", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap btn_start_down {
            get {
                object obj = ResourceManager.GetObject("btn_start_down", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap btn_start_up {
            get {
                object obj = ResourceManager.GetObject("btn_start_up", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap btn_stop_down {
            get {
                object obj = ResourceManager.GetObject("btn_stop_down", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap btn_stop_up {
            get {
                object obj = ResourceManager.GetObject("btn_stop_up", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap btn_timer2_down {
            get {
                object obj = ResourceManager.GetObject("btn_timer2_down", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap btn_timer2_up {
            get {
                object obj = ResourceManager.GetObject("btn_timer2_up", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap btn_video_down {
            get {
                object obj = ResourceManager.GetObject("btn_video_down", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap btn_video_rec_down {
            get {
                object obj = ResourceManager.GetObject("btn_video_rec_down", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap btn_video_rec_up {
            get {
                object obj = ResourceManager.GetObject("btn_video_rec_up", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap btn_video_up {
            get {
                object obj = ResourceManager.GetObject("btn_video_up", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap btn_view_img_down {
            get {
                object obj = ResourceManager.GetObject("btn_view_img_down", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap btn_view_img_up {
            get {
                object obj = ResourceManager.GetObject("btn_view_img_up", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap btn_wifi_down {
            get {
                object obj = ResourceManager.GetObject("btn_wifi_down", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap btn_wifi_up {
            get {
                object obj = ResourceManager.GetObject("btn_wifi_up", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap btn_zoom_up {
            get {
                object obj = ResourceManager.GetObject("btn_zoom_up", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap camera_id_change_up {
            get {
                object obj = ResourceManager.GetObject("camera_id_change_up", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap color_pick {
            get {
                object obj = ResourceManager.GetObject("color_pick", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap focus_ring_touch_inner {
            get {
                object obj = ResourceManager.GetObject("focus_ring_touch_inner", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap focus_ring_touch_outer {
            get {
                object obj = ResourceManager.GetObject("focus_ring_touch_outer", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ic_action_battery {
            get {
                object obj = ResourceManager.GetObject("ic_action_battery", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ic_action_data_usage {
            get {
                object obj = ResourceManager.GetObject("ic_action_data_usage", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ic_action_full_screen {
            get {
                object obj = ResourceManager.GetObject("ic_action_full_screen", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ic_action_video {
            get {
                object obj = ResourceManager.GetObject("ic_action_video", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ic_action_view_as_grid {
            get {
                object obj = ResourceManager.GetObject("ic_action_view_as_grid", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap ic_action_view_as_grid_blue {
            get {
                object obj = ResourceManager.GetObject("ic_action_view_as_grid_blue", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap ic_action_view_as_grid_color {
            get {
                object obj = ResourceManager.GetObject("ic_action_view_as_grid_color", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ic_action_view_as_grid_gray {
            get {
                object obj = ResourceManager.GetObject("ic_action_view_as_grid_gray", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ic_action_view_as_grid_green {
            get {
                object obj = ResourceManager.GetObject("ic_action_view_as_grid_green", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ic_action_view_as_grid_red {
            get {
                object obj = ResourceManager.GetObject("ic_action_view_as_grid_red", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ic_grid_on_disabled {
            get {
                object obj = ResourceManager.GetObject("ic_grid_on_disabled", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ic_grid_on_normal {
            get {
                object obj = ResourceManager.GetObject("ic_grid_on_normal", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ic_media_next {
            get {
                object obj = ResourceManager.GetObject("ic_media_next", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ic_media_pause {
            get {
                object obj = ResourceManager.GetObject("ic_media_pause", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ic_media_previous {
            get {
                object obj = ResourceManager.GetObject("ic_media_previous", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ic_menu_archive {
            get {
                object obj = ResourceManager.GetObject("ic_menu_archive", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ic_menu_block {
            get {
                object obj = ResourceManager.GetObject("ic_menu_block", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ic_menu_camera {
            get {
                object obj = ResourceManager.GetObject("ic_menu_camera", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ic_menu_close_clear_cancel2 {
            get {
                object obj = ResourceManager.GetObject("ic_menu_close_clear_cancel2", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ic_menu_dwonload {
            get {
                object obj = ResourceManager.GetObject("ic_menu_dwonload", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ic_menu_play_clip {
            get {
                object obj = ResourceManager.GetObject("ic_menu_play_clip", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ic_menu_preferences {
            get {
                object obj = ResourceManager.GetObject("ic_menu_preferences", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ic_menu_recent_history {
            get {
                object obj = ResourceManager.GetObject("ic_menu_recent_history", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ic_menu_refresh2 {
            get {
                object obj = ResourceManager.GetObject("ic_menu_refresh2", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ic_menu_share {
            get {
                object obj = ResourceManager.GetObject("ic_menu_share", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ic_menu_share_blue {
            get {
                object obj = ResourceManager.GetObject("ic_menu_share_blue", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap icon_128 {
            get {
                object obj = ResourceManager.GetObject("icon_128", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap pic_flash {
            get {
                object obj = ResourceManager.GetObject("pic_flash", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap pic_focus {
            get {
                object obj = ResourceManager.GetObject("pic_focus", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap pic_quality {
            get {
                object obj = ResourceManager.GetObject("pic_quality", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap picture_size {
            get {
                object obj = ResourceManager.GetObject("picture_size", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap trans_bg {
            get {
                object obj = ResourceManager.GetObject("trans_bg", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap wifi {
            get {
                object obj = ResourceManager.GetObject("wifi", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap wifi_blue {
            get {
                object obj = ResourceManager.GetObject("wifi_blue", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap wifi_blue_s {
            get {
                object obj = ResourceManager.GetObject("wifi_blue_s", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap wifi_s {
            get {
                object obj = ResourceManager.GetObject("wifi_s", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap zoomin {
            get {
                object obj = ResourceManager.GetObject("zoomin", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap zoomout {
            get {
                object obj = ResourceManager.GetObject("zoomout", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
    }
}
