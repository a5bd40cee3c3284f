/*
 * Shows a grid of buttons, and each click handler stores a fixed integer code in
 * RemoteSettingRequest. The designer gives every button DialogResult.OK, so a click also ends a
 * modal ShowDialog call, and the caller then reads the field.
 */
using System;
using System.Windows.Forms;

namespace CameraRemotePCSync
{
    public partial class FormRemoteSettings : Form
    {
        /// <summary>
        /// Only the click handlers assign this field, so it stays 0 if the dialog closes without
        /// any button click, such as through the title-bar close button, which returns Cancel.
        /// </summary>
        public int RemoteSettingRequest = 0;

        public FormRemoteSettings()
        {
            InitializeComponent();
        }

        /// <summary>
        /// All ten codes are distinct, which lets the caller tell the buttons apart. Changing one
        /// to match another would merge two requests.
        /// </summary>
        private void btnPictureSize_Click(object sender, EventArgs e) {
            RemoteSettingRequest = 51;
        }

        private void btnPictureQuality_Click(object sender, EventArgs e) {
            RemoteSettingRequest = 52;
        }

        private void btnFocusMode_Click(object sender, EventArgs e) {
            RemoteSettingRequest = 53;
        }
    
        private void btnFlashMode_Click(object sender, EventArgs e) {
            RemoteSettingRequest = 54;
        }

        private void btnVideoSize_Click(object sender, EventArgs e) {
            RemoteSettingRequest = 502;
        }

        private void btnRecordDuration_Click(object sender, EventArgs e) {
            RemoteSettingRequest = 503;
        }

        private void btnZoomToggle_Click(object sender, EventArgs e) {
            RemoteSettingRequest = 76;
        }

        private void btnGpsToggle_Click(object sender, EventArgs e) {
            RemoteSettingRequest = 77;
        }

        private void btnPreviewSize_Click(object sender, EventArgs e) {
            RemoteSettingRequest = 510;
        }

        private void btnPreviewQuality_Click(object sender, EventArgs e) {
            RemoteSettingRequest = 511;
        }
    }
}
