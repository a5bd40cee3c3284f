namespace CameraRemotePCSync
{
    partial class FormMain
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblIp = new System.Windows.Forms.Label();
            this.txtIp = new System.Windows.Forms.TextBox();
            this.lblPort = new System.Windows.Forms.Label();
            this.txtPort = new System.Windows.Forms.TextBox();
            this.btnWifiConnect = new System.Windows.Forms.Button();
            this.lblDeviceAddress = new System.Windows.Forms.Label();
            this.txtDeviceAddress = new System.Windows.Forms.TextBox();
            this.btnBluetoothConnect = new System.Windows.Forms.Button();
            this.btnDisconnect = new System.Windows.Forms.Button();
            this.btnRefresh = new System.Windows.Forms.Button();
            this.btnPause = new System.Windows.Forms.Button();
            this.btnStop = new System.Windows.Forms.Button();
            this.btnSettings = new System.Windows.Forms.Button();
            this.btnFullScreen = new System.Windows.Forms.Button();
            this.chkGrid = new System.Windows.Forms.CheckBox();
            this.chkFocus = new System.Windows.Forms.CheckBox();
            this.lblHistogram = new System.Windows.Forms.Label();
            this.cmbHistogram = new System.Windows.Forms.ComboBox();
            this.lblSaveFolder = new System.Windows.Forms.Label();
            this.txtSaveFolder = new System.Windows.Forms.TextBox();
            this.gridPanel = new CameraRemotePCSync.Controls.GridPanel();
            this.histogram = new CameraRemotePCSync.Controls.Histogram();
            this.lstMessages = new System.Windows.Forms.ListBox();
            this.lblFolderFiles = new System.Windows.Forms.Label();
            this.lstFolderFiles = new System.Windows.Forms.ListBox();
            this.lblStatus = new System.Windows.Forms.Label();
            this.lblMessage = new System.Windows.Forms.Label();
            this.gridPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblIp
            // 
            this.lblIp.AutoSize = true;
            this.lblIp.Location = new System.Drawing.Point(12, 15);
            this.lblIp.Name = "lblIp";
            this.lblIp.Text = "IP address";
            // 
            // txtIp
            // 
            this.txtIp.Location = new System.Drawing.Point(80, 12);
            this.txtIp.Name = "txtIp";
            this.txtIp.Size = new System.Drawing.Size(110, 20);
            this.txtIp.TabIndex = 0;
            // 
            // lblPort
            // 
            this.lblPort.AutoSize = true;
            this.lblPort.Location = new System.Drawing.Point(196, 15);
            this.lblPort.Name = "lblPort";
            this.lblPort.Text = "Port";
            // 
            // txtPort
            // 
            this.txtPort.Location = new System.Drawing.Point(230, 12);
            this.txtPort.Name = "txtPort";
            this.txtPort.Size = new System.Drawing.Size(60, 20);
            this.txtPort.TabIndex = 1;
            // 
            // btnWifiConnect
            // 
            this.btnWifiConnect.Location = new System.Drawing.Point(296, 10);
            this.btnWifiConnect.Name = "btnWifiConnect";
            this.btnWifiConnect.Size = new System.Drawing.Size(110, 24);
            this.btnWifiConnect.TabIndex = 2;
            this.btnWifiConnect.Text = "Wi-Fi Connect";
            this.btnWifiConnect.Click += new System.EventHandler(this.btnWifiConnect_Click);
            // 
            // lblDeviceAddress
            // 
            this.lblDeviceAddress.AutoSize = true;
            this.lblDeviceAddress.Location = new System.Drawing.Point(420, 15);
            this.lblDeviceAddress.Name = "lblDeviceAddress";
            this.lblDeviceAddress.Text = "Device address";
            // 
            // txtDeviceAddress
            // 
            this.txtDeviceAddress.Location = new System.Drawing.Point(510, 12);
            this.txtDeviceAddress.Name = "txtDeviceAddress";
            this.txtDeviceAddress.Size = new System.Drawing.Size(130, 20);
            this.txtDeviceAddress.TabIndex = 3;
            // 
            // btnBluetoothConnect
            // 
            this.btnBluetoothConnect.Location = new System.Drawing.Point(646, 10);
            this.btnBluetoothConnect.Name = "btnBluetoothConnect";
            this.btnBluetoothConnect.Size = new System.Drawing.Size(130, 24);
            this.btnBluetoothConnect.TabIndex = 4;
            this.btnBluetoothConnect.Text = "Bluetooth Connect";
            this.btnBluetoothConnect.Click += new System.EventHandler(this.btnBluetoothConnect_Click);
            // 
            // btnDisconnect
            // 
            this.btnDisconnect.Location = new System.Drawing.Point(782, 10);
            this.btnDisconnect.Name = "btnDisconnect";
            this.btnDisconnect.Size = new System.Drawing.Size(100, 24);
            this.btnDisconnect.TabIndex = 5;
            this.btnDisconnect.Text = "Disconnect";
            this.btnDisconnect.Click += new System.EventHandler(this.btnDisconnect_Click);
            // 
            // btnRefresh
            // 
            this.btnRefresh.Location = new System.Drawing.Point(12, 42);
            this.btnRefresh.Name = "btnRefresh";
            this.btnRefresh.Size = new System.Drawing.Size(80, 24);
            this.btnRefresh.TabIndex = 6;
            this.btnRefresh.Text = "Refresh";
            this.btnRefresh.Click += new System.EventHandler(this.btnRefresh_Click);
            // 
            // btnPause
            // 
            this.btnPause.Location = new System.Drawing.Point(98, 42);
            this.btnPause.Name = "btnPause";
            this.btnPause.Size = new System.Drawing.Size(80, 24);
            this.btnPause.TabIndex = 7;
            this.btnPause.Text = "Pause";
            this.btnPause.Click += new System.EventHandler(this.btnPause_Click);
            // 
            // btnStop
            // 
            this.btnStop.Location = new System.Drawing.Point(184, 42);
            this.btnStop.Name = "btnStop";
            this.btnStop.Size = new System.Drawing.Size(80, 24);
            this.btnStop.TabIndex = 8;
            this.btnStop.Text = "Stop";
            this.btnStop.Click += new System.EventHandler(this.btnStop_Click);
            // 
            // btnSettings
            // 
            this.btnSettings.Location = new System.Drawing.Point(270, 42);
            this.btnSettings.Name = "btnSettings";
            this.btnSettings.Size = new System.Drawing.Size(80, 24);
            this.btnSettings.TabIndex = 9;
            this.btnSettings.Text = "Settings";
            this.btnSettings.Click += new System.EventHandler(this.btnSettings_Click);
            // 
            // btnFullScreen
            // 
            this.btnFullScreen.Location = new System.Drawing.Point(356, 42);
            this.btnFullScreen.Name = "btnFullScreen";
            this.btnFullScreen.Size = new System.Drawing.Size(90, 24);
            this.btnFullScreen.TabIndex = 10;
            this.btnFullScreen.Text = "Full Screen";
            this.btnFullScreen.Click += new System.EventHandler(this.btnFullScreen_Click);
            // 
            // chkGrid
            // 
            this.chkGrid.AutoSize = true;
            this.chkGrid.Checked = true;
            this.chkGrid.Location = new System.Drawing.Point(460, 46);
            this.chkGrid.Name = "chkGrid";
            this.chkGrid.TabIndex = 11;
            this.chkGrid.Text = "Grid";
            this.chkGrid.CheckedChanged += new System.EventHandler(this.chkGrid_CheckedChanged);
            // 
            // chkFocus
            // 
            this.chkFocus.AutoSize = true;
            this.chkFocus.Location = new System.Drawing.Point(520, 46);
            this.chkFocus.Name = "chkFocus";
            this.chkFocus.TabIndex = 12;
            this.chkFocus.Text = "Touch focus";
            this.chkFocus.CheckedChanged += new System.EventHandler(this.chkFocus_CheckedChanged);
            // 
            // lblHistogram
            // 
            this.lblHistogram.AutoSize = true;
            this.lblHistogram.Location = new System.Drawing.Point(630, 47);
            this.lblHistogram.Name = "lblHistogram";
            this.lblHistogram.Text = "Histogram";
            // 
            // cmbHistogram
            // 
            this.cmbHistogram.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbHistogram.Items.AddRange(new object[] {
            "None",
            "Gray",
            "Color",
            "ColorRed",
            "ColorGreen",
            "ColorBlue"});
            this.cmbHistogram.Location = new System.Drawing.Point(700, 43);
            this.cmbHistogram.Name = "cmbHistogram";
            this.cmbHistogram.Size = new System.Drawing.Size(100, 21);
            this.cmbHistogram.TabIndex = 13;
            this.cmbHistogram.SelectedIndexChanged += new System.EventHandler(this.cmbHistogram_SelectedIndexChanged);
            // 
            // lblSaveFolder
            // 
            this.lblSaveFolder.AutoSize = true;
            this.lblSaveFolder.Location = new System.Drawing.Point(12, 77);
            this.lblSaveFolder.Name = "lblSaveFolder";
            this.lblSaveFolder.Text = "Save folder";
            // 
            // txtSaveFolder
            // 
            this.txtSaveFolder.Location = new System.Drawing.Point(80, 74);
            this.txtSaveFolder.Name = "txtSaveFolder";
            this.txtSaveFolder.Size = new System.Drawing.Size(410, 20);
            this.txtSaveFolder.TabIndex = 14;
            // 
            // gridPanel
            // 
            this.gridPanel.BackColor = System.Drawing.Color.Black;
            this.gridPanel.Controls.Add(this.histogram);
            this.gridPanel.Location = new System.Drawing.Point(12, 104);
            this.gridPanel.Name = "gridPanel";
            this.gridPanel.Size = new System.Drawing.Size(480, 320);
            this.gridPanel.TabIndex = 15;
            // 
            // histogram
            // 
            this.histogram.Location = new System.Drawing.Point(0, 0);
            this.histogram.Name = "histogram";
            this.histogram.Size = new System.Drawing.Size(128, 80);
            this.histogram.TabIndex = 0;
            // 
            // lstMessages
            // 
            this.lstMessages.HorizontalScrollbar = true;
            this.lstMessages.Location = new System.Drawing.Point(504, 104);
            this.lstMessages.Name = "lstMessages";
            this.lstMessages.Size = new System.Drawing.Size(378, 199);
            this.lstMessages.TabIndex = 16;
            // 
            // lblFolderFiles
            // 
            this.lblFolderFiles.AutoSize = true;
            this.lblFolderFiles.Location = new System.Drawing.Point(504, 310);
            this.lblFolderFiles.Name = "lblFolderFiles";
            this.lblFolderFiles.Text = "Camera files";
            // 
            // lstFolderFiles
            // 
            this.lstFolderFiles.Location = new System.Drawing.Point(504, 328);
            this.lstFolderFiles.Name = "lstFolderFiles";
            this.lstFolderFiles.Size = new System.Drawing.Size(378, 95);
            this.lstFolderFiles.TabIndex = 17;
            // 
            // lblStatus
            // 
            this.lblStatus.AutoSize = true;
            this.lblStatus.Location = new System.Drawing.Point(12, 434);
            this.lblStatus.Name = "lblStatus";
            this.lblStatus.Text = "Not connected.";
            // 
            // lblMessage
            // 
            this.lblMessage.AutoSize = true;
            this.lblMessage.Location = new System.Drawing.Point(504, 434);
            this.lblMessage.Name = "lblMessage";
            // 
            // FormMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(894, 460);
            this.Controls.Add(this.lblIp);
            this.Controls.Add(this.txtIp);
            this.Controls.Add(this.lblPort);
            this.Controls.Add(this.txtPort);
            this.Controls.Add(this.btnWifiConnect);
            this.Controls.Add(this.lblDeviceAddress);
            this.Controls.Add(this.txtDeviceAddress);
            this.Controls.Add(this.btnBluetoothConnect);
            this.Controls.Add(this.btnDisconnect);
            this.Controls.Add(this.btnRefresh);
            this.Controls.Add(this.btnPause);
            this.Controls.Add(this.btnStop);
            this.Controls.Add(this.btnSettings);
            this.Controls.Add(this.btnFullScreen);
            this.Controls.Add(this.chkGrid);
            this.Controls.Add(this.chkFocus);
            this.Controls.Add(this.lblHistogram);
            this.Controls.Add(this.cmbHistogram);
            this.Controls.Add(this.lblSaveFolder);
            this.Controls.Add(this.txtSaveFolder);
            this.Controls.Add(this.gridPanel);
            this.Controls.Add(this.lstMessages);
            this.Controls.Add(this.lblFolderFiles);
            this.Controls.Add(this.lstFolderFiles);
            this.Controls.Add(this.lblStatus);
            this.Controls.Add(this.lblMessage);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "FormMain";
            this.Text = "Camera Remote PC Sync";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormMain_FormClosing);
            this.gridPanel.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label lblIp;
        private System.Windows.Forms.TextBox txtIp;
        private System.Windows.Forms.Label lblPort;
        private System.Windows.Forms.TextBox txtPort;
        private System.Windows.Forms.Button btnWifiConnect;
        private System.Windows.Forms.Label lblDeviceAddress;
        private System.Windows.Forms.TextBox txtDeviceAddress;
        private System.Windows.Forms.Button btnBluetoothConnect;
        private System.Windows.Forms.Button btnDisconnect;
        private System.Windows.Forms.Button btnRefresh;
        private System.Windows.Forms.Button btnPause;
        private System.Windows.Forms.Button btnStop;
        private System.Windows.Forms.Button btnSettings;
        private System.Windows.Forms.Button btnFullScreen;
        private System.Windows.Forms.CheckBox chkGrid;
        private System.Windows.Forms.CheckBox chkFocus;
        private System.Windows.Forms.Label lblHistogram;
        private System.Windows.Forms.ComboBox cmbHistogram;
        private System.Windows.Forms.Label lblSaveFolder;
        private System.Windows.Forms.TextBox txtSaveFolder;
        private CameraRemotePCSync.Controls.GridPanel gridPanel;
        private CameraRemotePCSync.Controls.Histogram histogram;
        private System.Windows.Forms.ListBox lstMessages;
        private System.Windows.Forms.Label lblFolderFiles;
        private System.Windows.Forms.ListBox lstFolderFiles;
        private System.Windows.Forms.Label lblStatus;
        private System.Windows.Forms.Label lblMessage;
    }
}
