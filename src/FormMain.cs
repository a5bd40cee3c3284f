/*
 * Windows Forms main window that connects to a camera over one of two links, Wi-Fi by IP address
 * and port or Bluetooth by device address, and routes button clicks and preview touches to
 * whichever link is open. Each connect click first closes any open link, so the window holds at
 * most one; command handlers try the Wi-Fi link first, then the Bluetooth one. Link events come in
 * through the Link_ handlers, which pass their work to RunOnWindowThread. ShowReceivedData then
 * sorts each message by data type into the preview, the message log, the camera file list, a saved
 * file or the Wi-Fi address boxes. Each decoded preview frame is also stored in AppShared's two
 * static image fields and copied to the full-screen panel while that window is open.
 */
using System;
using System.Drawing;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using InTheHand.Net;
using CameraRemotePCSync.Controls;

namespace CameraRemotePCSync
{
    /// <summary>
    /// Main window: opens the Wi-Fi or Bluetooth link to the camera, shows its live preview and
    /// what it reports, and sends it commands. The links raise their events on worker threads,
    /// so every handler hands its work to this window's thread.
    /// </summary>
    public partial class FormMain : Form
    {
        /// <summary>
        /// After any connect or disconnect handler, at most one of these two links is set; the
        /// other is null.
        /// </summary>
        private WifiServiceSync mWifiService = null;
        private BluetoothService mBluetoothService = null;
        /// <summary>
        /// Set only while the full-screen window is open: ShowPreview copies each new frame into
        /// it, and FullScreen_FormClosed clears it.
        /// </summary>
        private GridPanel mFullScreenPanel = null;

        public FormMain()
        {
            InitializeComponent();
            // The designer has already wired SelectedIndexChanged, so this runs
            // cmbHistogram_SelectedIndexChanged once and the histogram starts in the mode for
            // index 0.
            cmbHistogram.SelectedIndex = 0;
            txtSaveFolder.Text = Environment.GetFolderPath(Environment.SpecialFolder.MyPictures);
            // The full-screen panel gets this same handler, so a touch on either panel sends a
            // focus command.
            gridPanel.TouchPositionEvent += gridPanel_TouchPositionEvent;
        }

        private void btnWifiConnect_Click(object sender, EventArgs e)
        {
            // Closing first means an older link of either kind is stopped and unsubscribed before
            // the field is replaced.
            CloseConnection();
            try
            {
                // int.Parse throws on an empty or non-numeric port, and anything the constructor
                // throws also lands in the catch, leaving no link set.
                mWifiService = new WifiServiceSync(txtIp.Text.Trim(), int.Parse(txtPort.Text.Trim()));
            }
            catch (Exception)
            {
                mWifiService = null;
                ShowStatus("Connection failed.");
                return;
            }
            // The handlers are attached before Connect, so any event that Connect raises is
            // already received.
            mWifiService.SelectedDevice = true;
            mWifiService.ConnectionEvent += Link_ConnectionEvent;
            mWifiService.DataReceivedEvent += Link_DataReceivedEvent;
            mWifiService.MessageEvent += Link_MessageEvent;
            mWifiService.Connect();
        }

        private void btnBluetoothConnect_Click(object sender, EventArgs e)
        {
            CloseConnection();
            string text = txtDeviceAddress.Text.Trim();
            BluetoothAddress address;
            try
            {
                // Empty or malformed text throws here; the failure is reported and no link object
                // is created.
                address = BluetoothAddress.Parse(text);
            }
            catch (Exception)
            {
                ShowStatus("Connection failed.");
                return;
            }
            mBluetoothService = new BluetoothService();
            mBluetoothService.SelectedDevice = true;
            mBluetoothService.ConnectionEvent += Link_ConnectionEvent;
            mBluetoothService.DataReceivedEvent += Link_DataReceivedEvent;
            mBluetoothService.MessageEvent += Link_MessageEvent;
            // The Bluetooth result is checked directly: any status other than Connected drops the
            // new link and reports failure.
            if (mBluetoothService.BluetoothConnect(address, text) != ConnectionStatus.Connected)
            {
                mBluetoothService = null;
                ShowStatus("Connection failed.");
            }
        }

        private void btnDisconnect_Click(object sender, EventArgs e)
        {
            CloseConnection();
        }

        /// <summary>
        /// Stops the open link. The Wi-Fi link's reader may report the closed socket from its own
        /// thread, at the same time, as lost; so it is let go first and the window says it closed.
        /// </summary>
        private void CloseConnection()
        {
            if (mWifiService != null)
            {
                WifiServiceSync wifiService = mWifiService;
                mWifiService = null;
                wifiService.ConnectionEvent -= Link_ConnectionEvent;
                wifiService.DataReceivedEvent -= Link_DataReceivedEvent;
                wifiService.MessageEvent -= Link_MessageEvent;
                wifiService.Stop();
                ShowStatus("Connection closed.");
            }
            // This runs independently of the Wi-Fi branch, so both links are closed even if both
            // were set.
            if (mBluetoothService != null)
            {
                BluetoothService bluetoothService = mBluetoothService;
                mBluetoothService = null;
                bluetoothService.Disconnect();
            }
        }

        /// <summary>
        /// Refresh, Pause, Stop and Send all pick the Wi-Fi link if it is set, else the Bluetooth
        /// one; without a link, these three buttons do nothing.
        /// </summary>
        private void btnRefresh_Click(object sender, EventArgs e)
        {
            if (mWifiService != null)
            {
                mWifiService.Refresh();
            }
            else if (mBluetoothService != null)
            {
                mBluetoothService.Refresh();
            }
        }

        private void btnPause_Click(object sender, EventArgs e)
        {
            if (mWifiService != null)
            {
                mWifiService.Pause();
            }
            else if (mBluetoothService != null)
            {
                mBluetoothService.Pause();
            }
        }

        private void btnStop_Click(object sender, EventArgs e)
        {
            if (mWifiService != null)
            {
                // For Wi-Fi this calls StopPreview, because that link's Stop is the call
                // CloseConnection uses to end it.
                mWifiService.StopPreview();
            }
            else if (mBluetoothService != null)
            {
                mBluetoothService.Stop();
            }
        }

        private void btnSettings_Click(object sender, EventArgs e)
        {
            using (FormRemoteSettings form = new FormRemoteSettings())
            {
                // The dialog is modal, so RemoteSettingRequest is read after it closes; 0 means
                // nothing to send, and any other value is sent as its decimal text, so 42 is sent
                // as "42".
                form.ShowDialog(this);
                if (form.RemoteSettingRequest != 0)
                {
                    Send(form.RemoteSettingRequest.ToString());
                }
            }
        }

        private void Send(string command)
        {
            if (mWifiService != null)
            {
                mWifiService.Send(command);
            }
            else if (mBluetoothService != null)
            {
                mBluetoothService.Send(command);
            }
            else
            {
                ShowStatus("No connection available.");
            }
        }

        private void btnFullScreen_Click(object sender, EventArgs e)
        {
            // Builds a borderless window that covers the screen this form is on, with a second
            // GridPanel holding the current image and the grid and focus flags; later checkbox
            // changes update only gridPanel.
            Form form = new Form();
            form.FormBorderStyle = FormBorderStyle.None;
            form.WindowState = FormWindowState.Maximized;
            form.Bounds = Screen.FromControl(this).Bounds;
            form.BackColor = Color.Black;
            form.Text = Text;
            mFullScreenPanel = new GridPanel();
            mFullScreenPanel.Dock = DockStyle.Fill;
            mFullScreenPanel.Image = gridPanel.Image;
            mFullScreenPanel.ShowGrid = gridPanel.ShowGrid;
            mFullScreenPanel.ShowFocusing = gridPanel.ShowFocusing;
            mFullScreenPanel.TouchPositionEvent += gridPanel_TouchPositionEvent;
            form.Controls.Add(mFullScreenPanel);
            form.FormClosed += FullScreen_FormClosed;
            // The main panel stays in full-screen display mode while the extra window is open, and
            // FullScreen_FormClosed switches it back.
            gridPanel.SetDisplayMode(GridPanel.DisplayMode.FullScreen);
            // The window is shown non-modal and owned by this one, so previews keep arriving and
            // ShowPreview updates both panels.
            form.Show(this);
        }

        private void FullScreen_FormClosed(object sender, FormClosedEventArgs e)
        {
            mFullScreenPanel = null;
            gridPanel.SetDisplayMode(GridPanel.DisplayMode.Normal);
            RepaintPreview(gridPanel);
        }

        private void chkGrid_CheckedChanged(object sender, EventArgs e)
        {
            gridPanel.ShowGrid = chkGrid.Checked;
            RepaintPreview(gridPanel);
        }

        private void chkFocus_CheckedChanged(object sender, EventArgs e)
        {
            gridPanel.ShowFocusing = chkFocus.Checked;
            RepaintPreview(gridPanel);
        }

        private void cmbHistogram_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The combo index is cast straight to the enum, so the item order in the designer must
            // match the order of Histogram.DrawMode's values.
            histogram.SetDrawMode((Histogram.DrawMode)cmbHistogram.SelectedIndex);
        }

        private void gridPanel_TouchPositionEvent(object sender, TouchPositionEventArgs e)
        {
            // A touch at (120, 45), for example, sends the text FOCUS:::120:::45.
            Send("FOCUS:::" + e.Position.X + ":::" + e.Position.Y);
        }

        private void FormMain_FormClosing(object sender, FormClosingEventArgs e)
        {
            CloseConnection();
        }

        private void Link_ConnectionEvent(object sender, ConnectionEventArgs e)
        {
            RunOnWindowThread(delegate { ShowStatus(e.Message); });
        }

        private void Link_MessageEvent(object sender, MessageEventArgs e)
        {
            RunOnWindowThread(delegate { lblMessage.Text = e.Message; });
        }

        private void Link_DataReceivedEvent(object sender, DataReceivedEventArgs e)
        {
            RunOnWindowThread(delegate { ShowReceivedData(sender, e); });
        }

        /// <summary>
        /// On the window thread the action runs at once; from a worker thread, BeginInvoke queues
        /// it, so the link's thread does not wait for the UI.
        /// </summary>
        private void RunOnWindowThread(MethodInvoker action)
        {
            if (!InvokeRequired)
            {
                action();
                return;
            }
            try
            {
                BeginInvoke(action);
            }
            catch (InvalidOperationException)
            {
                // The window is closed or closing; there is nothing left to show it in.
            }
        }

        private void ShowReceivedData(object sender, DataReceivedEventArgs e)
        {
            // Data types not listed here are ignored.
            switch (e.DataType)
            {
                case ReceivedDataType.PreviewImageInfo:
                    ShowPreview(e.Data);
                    break;
                case ReceivedDataType.CamSettings:
                    AddLine("Camera settings: " + e.Message);
                    break;
                case ReceivedDataType.FocusInfo:
                    AddLine("Focus info: " + e.Message);
                    break;
                case ReceivedDataType.EvInfo:
                    AddLine("EV info: " + e.Message);
                    break;
                case ReceivedDataType.BatteryDisk:
                    AddLine("Battery and disk: " + e.Message);
                    break;
                case ReceivedDataType.PhotoResult:
                    AddLine("Photo result: " + e.Result);
                    break;
                case ReceivedDataType.ZoomResultAE:
                    AddLine("Zoom result: " + e.Result);
                    break;
                case ReceivedDataType.SettingsResult:
                    AddLine("Settings result: " + e.Result + " (" + e.Message + ")");
                    break;
                case ReceivedDataType.VideoResult:
                    // The video result is passed back to the link that sent it, found by the
                    // sender's type.
                    if (sender is WifiServiceSync)
                    {
                        ((WifiServiceSync)sender).SetVideoStatus(e.Result);
                    }
                    else if (sender is BluetoothService)
                    {
                        ((BluetoothService)sender).SetVideoStatus(e.Result);
                    }
                    AddLine("Video result: " + e.Result);
                    break;
                case ReceivedDataType.Folders:
                    ShowFolderFiles(e.Data);
                    break;
                case ReceivedDataType.FileContent:
                    SaveFile(e);
                    break;
                case ReceivedDataType.WifiInfo:
                    // Only the Bluetooth link's Wi-Fi details are used: they fill the IP and port
                    // boxes, ready for a Wi-Fi Connect click; the same message from the Wi-Fi link
                    // is ignored.
                    BluetoothService bluetoothService = sender as BluetoothService;
                    if (bluetoothService != null)
                    {
                        txtIp.Text = bluetoothService.mIp;
                        txtPort.Text = bluetoothService.mPort.ToString();
                        AddLine("Wi-Fi info: " + bluetoothService.mIp + ":" + bluetoothService.mPort);
                    }
                    break;
            }
        }

        private void ShowPreview(byte[] data)
        {
            Image image = AppShared.byteArrayToImage(data);
            // An undecodable frame is dropped, and the previous image stays on screen.
            if (image == null)
            {
                return;
            }
            // The frame being replaced is kept in PreviewImagePrevious, and the new one becomes
            // PreviewImage.
            AppShared.PreviewImagePrevious = AppShared.PreviewImage;
            AppShared.PreviewImage = image;
            gridPanel.Image = image;
            histogram.SetImage(image);
            RepaintPreview(gridPanel);
            if (mFullScreenPanel != null)
            {
                mFullScreenPanel.Image = image;
                RepaintPreview(mFullScreenPanel);
            }
        }

        private static void RepaintPreview(GridPanel panel)
        {
            // Refresh paints at once, and Invalidate queues one more paint.
            panel.Refresh();
            panel.Invalidate();
        }

        /// <summary>
        /// The camera sends its file names as UTF-8 text, one a line.
        /// </summary>
        private void ShowFolderFiles(byte[] data)
        {
            lstFolderFiles.Items.Clear();
            if (data == null)
            {
                return;
            }
            // Splitting on both '\r' and '\n' with empty entries removed handles CRLF and LF and
            // skips blank lines; "a.jpg\r\nb.jpg\r\n" gives two names.
            string[] names = Encoding.UTF8.GetString(data).Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
            lstFolderFiles.Items.AddRange(names);
            AddLine("Camera files: " + names.Length);
        }

        /// <summary>
        /// Saves a received file under the name its header carries after the length, else under
        /// the time it arrived, and never over an earlier file.
        /// </summary>
        private void SaveFile(DataReceivedEventArgs e)
        {
            // Only a result of 1 with data is saved; any other message is ignored without a log
            // line.
            if (e.Result != 1 || e.Data == null)
            {
                return;
            }
            // "1:::2048:::IMG_1.jpg" splits into three parts, and values[2] is the name;
            // GetFileName keeps only its last path segment, so the file goes directly into the
            // save folder.
            string[] values = Regex.Split(e.Message, ":::");
            string name = values.Length > 2 ? Path.GetFileName(values[2].Trim()) : "";
            if (name == "")
            {
                // The fallback name uses local time in the form year, month and day, an
                // underscore, then hour, minute and second.
                name = DateTime.Now.ToString("yyyyMMdd_HHmmss") + ".jpg";
            }
            try
            {
                string folder = txtSaveFolder.Text.Trim();
                // CreateDirectory does nothing if the folder exists; an empty or invalid folder
                // throws and is logged by the catch below.
                Directory.CreateDirectory(folder);
                string path = Path.Combine(folder, name);
                // If IMG_1.jpg exists, the loop tries IMG_1_1.jpg, then IMG_1_2.jpg, until it
                // finds a free name.
                for (int i = 1; File.Exists(path); i++)
                {
                    path = Path.Combine(folder, Path.GetFileNameWithoutExtension(name) + "_" + i + Path.GetExtension(name));
                }
                File.WriteAllBytes(path, e.Data);
                AddLine("File saved: " + path);
            }
            catch (Exception ex)
            {
                AddLine("Error occurred to save a file: " + ex.Message);
            }
        }

        private void ShowStatus(string text)
        {
            // Each status is shown in the label and also logged in the message list.
            lblStatus.Text = text;
            AddLine(text);
        }

        private void AddLine(string text)
        {
            lstMessages.Items.Add(text);
            // Scrolls the list so the newest line stays in view.
            lstMessages.TopIndex = lstMessages.Items.Count - 1;
        }
    }
}
