namespace CameraRemotePCSync
{
    partial class FormRemoteSettings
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormRemoteSettings));
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.btnFocusMode = new System.Windows.Forms.Button();
            this.btnPictureSize = new System.Windows.Forms.Button();
            this.btnVideoSize = new System.Windows.Forms.Button();
            this.btnPictureQuality = new System.Windows.Forms.Button();
            this.btnRecordDuration = new System.Windows.Forms.Button();
            this.btnFlashMode = new System.Windows.Forms.Button();
            this.btnPreviewQuality = new System.Windows.Forms.Button();
            this.btnPreviewSize = new System.Windows.Forms.Button();
            this.btnGpsToggle = new System.Windows.Forms.Button();
            this.btnZoomToggle = new System.Windows.Forms.Button();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 196F));
            this.tableLayoutPanel1.Controls.Add(this.btnFocusMode, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.btnPictureSize, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.btnVideoSize, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.btnPictureQuality, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.btnRecordDuration, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.btnFlashMode, 1, 2);
            this.tableLayoutPanel1.Controls.Add(this.btnPreviewQuality, 1, 3);
            this.tableLayoutPanel1.Controls.Add(this.btnPreviewSize, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.btnGpsToggle, 1, 5);
            this.tableLayoutPanel1.Controls.Add(this.btnZoomToggle, 0, 5);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.Padding = new System.Windows.Forms.Padding(10, 10, 10, 10);
            this.tableLayoutPanel1.RowCount = 6;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.Size = new System.Drawing.Size(415, 322);
            this.tableLayoutPanel1.TabIndex = 1;
            // 
            // btnFocusMode
            // 
            this.btnFocusMode.BackColor = System.Drawing.Color.Firebrick;
            this.btnFocusMode.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnFocusMode.BackgroundImage")));
            this.btnFocusMode.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.btnFocusMode.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnFocusMode.ForeColor = System.Drawing.Color.White;
            this.btnFocusMode.Location = new System.Drawing.Point(13, 133);
            this.btnFocusMode.Name = "btnFocusMode";
            this.btnFocusMode.Padding = new System.Windows.Forms.Padding(0, 0, 16, 0);
            this.btnFocusMode.Size = new System.Drawing.Size(188, 54);
            this.btnFocusMode.TabIndex = 2;
            this.btnFocusMode.Text = "FOCUS MODE";
            this.btnFocusMode.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnFocusMode.UseVisualStyleBackColor = false;
            this.btnFocusMode.Click += new System.EventHandler(this.btnFocusMode_Click);
            // 
            // btnPictureSize
            // 
            this.btnPictureSize.BackColor = System.Drawing.Color.OliveDrab;
            this.btnPictureSize.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnPictureSize.BackgroundImage")));
            this.btnPictureSize.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.btnPictureSize.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnPictureSize.ForeColor = System.Drawing.Color.White;
            this.btnPictureSize.Location = new System.Drawing.Point(13, 13);
            this.btnPictureSize.Name = "btnPictureSize";
            this.btnPictureSize.Padding = new System.Windows.Forms.Padding(0, 0, 16, 0);
            this.btnPictureSize.Size = new System.Drawing.Size(188, 54);
            this.btnPictureSize.TabIndex = 0;
            this.btnPictureSize.Text = "PICTURE SIZE";
            this.btnPictureSize.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnPictureSize.UseVisualStyleBackColor = false;
            this.btnPictureSize.Click += new System.EventHandler(this.btnPictureSize_Click);
            // 
            // btnVideoSize
            // 
            this.btnVideoSize.BackColor = System.Drawing.Color.SteelBlue;
            this.btnVideoSize.BackgroundImage = global::CameraRemotePCSync.Properties.Resources.ic_action_video;
            this.btnVideoSize.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.btnVideoSize.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnVideoSize.ForeColor = System.Drawing.Color.White;
            this.btnVideoSize.Location = new System.Drawing.Point(13, 73);
            this.btnVideoSize.Name = "btnVideoSize";
            this.btnVideoSize.Padding = new System.Windows.Forms.Padding(0, 0, 16, 0);
            this.btnVideoSize.Size = new System.Drawing.Size(188, 54);
            this.btnVideoSize.TabIndex = 4;
            this.btnVideoSize.Text = "VIDEO SIZE";
            this.btnVideoSize.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnVideoSize.UseVisualStyleBackColor = false;
            this.btnVideoSize.Click += new System.EventHandler(this.btnVideoSize_Click);
            // 
            // btnPictureQuality
            // 
            this.btnPictureQuality.BackColor = System.Drawing.Color.OliveDrab;
            this.btnPictureQuality.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnPictureQuality.BackgroundImage")));
            this.btnPictureQuality.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.btnPictureQuality.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnPictureQuality.ForeColor = System.Drawing.Color.White;
            this.btnPictureQuality.Location = new System.Drawing.Point(212, 13);
            this.btnPictureQuality.Name = "btnPictureQuality";
            this.btnPictureQuality.Padding = new System.Windows.Forms.Padding(0, 0, 16, 0);
            this.btnPictureQuality.Size = new System.Drawing.Size(188, 54);
            this.btnPictureQuality.TabIndex = 1;
            this.btnPictureQuality.Text = "PICTURE QUALITY";
            this.btnPictureQuality.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnPictureQuality.UseVisualStyleBackColor = false;
            this.btnPictureQuality.Click += new System.EventHandler(this.btnPictureQuality_Click);
            // 
            // btnRecordDuration
            // 
            this.btnRecordDuration.BackColor = System.Drawing.Color.SteelBlue;
            this.btnRecordDuration.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnRecordDuration.BackgroundImage")));
            this.btnRecordDuration.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.btnRecordDuration.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnRecordDuration.ForeColor = System.Drawing.Color.White;
            this.btnRecordDuration.Location = new System.Drawing.Point(212, 73);
            this.btnRecordDuration.Name = "btnRecordDuration";
            this.btnRecordDuration.Padding = new System.Windows.Forms.Padding(0, 0, 16, 0);
            this.btnRecordDuration.Size = new System.Drawing.Size(188, 54);
            this.btnRecordDuration.TabIndex = 5;
            this.btnRecordDuration.Text = "RECORD TIME";
            this.btnRecordDuration.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnRecordDuration.UseVisualStyleBackColor = false;
            this.btnRecordDuration.Click += new System.EventHandler(this.btnRecordDuration_Click);
            // 
            // btnFlashMode
            // 
            this.btnFlashMode.BackColor = System.Drawing.Color.Firebrick;
            this.btnFlashMode.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnFlashMode.BackgroundImage")));
            this.btnFlashMode.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.btnFlashMode.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnFlashMode.ForeColor = System.Drawing.Color.White;
            this.btnFlashMode.Location = new System.Drawing.Point(212, 133);
            this.btnFlashMode.Name = "btnFlashMode";
            this.btnFlashMode.Padding = new System.Windows.Forms.Padding(0, 0, 16, 0);
            this.btnFlashMode.Size = new System.Drawing.Size(188, 55);
            this.btnFlashMode.TabIndex = 3;
            this.btnFlashMode.Text = "FALSH MODE";
            this.btnFlashMode.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnFlashMode.UseVisualStyleBackColor = false;
            this.btnFlashMode.Click += new System.EventHandler(this.btnFlashMode_Click);
            // 
            // btnPreviewQuality
            // 
            this.btnPreviewQuality.BackColor = System.Drawing.Color.DarkGoldenrod;
            this.btnPreviewQuality.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnPreviewQuality.BackgroundImage")));
            this.btnPreviewQuality.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.btnPreviewQuality.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnPreviewQuality.ForeColor = System.Drawing.Color.White;
            this.btnPreviewQuality.Location = new System.Drawing.Point(212, 194);
            this.btnPreviewQuality.Name = "btnPreviewQuality";
            this.btnPreviewQuality.Padding = new System.Windows.Forms.Padding(0, 0, 16, 0);
            this.btnPreviewQuality.Size = new System.Drawing.Size(188, 54);
            this.btnPreviewQuality.TabIndex = 7;
            this.btnPreviewQuality.Text = "PREVIEW QUALITY";
            this.btnPreviewQuality.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnPreviewQuality.UseVisualStyleBackColor = false;
            this.btnPreviewQuality.Click += new System.EventHandler(this.btnPreviewQuality_Click);
            // 
            // btnPreviewSize
            // 
            this.btnPreviewSize.BackColor = System.Drawing.Color.DarkGoldenrod;
            this.btnPreviewSize.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnPreviewSize.BackgroundImage")));
            this.btnPreviewSize.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.btnPreviewSize.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnPreviewSize.ForeColor = System.Drawing.Color.White;
            this.btnPreviewSize.Location = new System.Drawing.Point(13, 194);
            this.btnPreviewSize.Name = "btnPreviewSize";
            this.btnPreviewSize.Padding = new System.Windows.Forms.Padding(0, 0, 16, 0);
            this.btnPreviewSize.Size = new System.Drawing.Size(188, 54);
            this.btnPreviewSize.TabIndex = 6;
            this.btnPreviewSize.Text = "PREVIEW SIZE";
            this.btnPreviewSize.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnPreviewSize.UseVisualStyleBackColor = false;
            this.btnPreviewSize.Click += new System.EventHandler(this.btnPreviewSize_Click);
            // 
            // btnGpsToggle
            // 
            this.btnGpsToggle.BackColor = System.Drawing.Color.DimGray;
            this.btnGpsToggle.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnGpsToggle.BackgroundImage")));
            this.btnGpsToggle.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.btnGpsToggle.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnGpsToggle.ForeColor = System.Drawing.Color.White;
            this.btnGpsToggle.Location = new System.Drawing.Point(212, 254);
            this.btnGpsToggle.Name = "btnGpsToggle";
            this.btnGpsToggle.Padding = new System.Windows.Forms.Padding(0, 0, 16, 0);
            this.btnGpsToggle.Size = new System.Drawing.Size(188, 54);
            this.btnGpsToggle.TabIndex = 9;
            this.btnGpsToggle.Text = "GPS TOGGLE";
            this.btnGpsToggle.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnGpsToggle.UseVisualStyleBackColor = false;
            this.btnGpsToggle.Click += new System.EventHandler(this.btnGpsToggle_Click);
            // 
            // btnZoomToggle
            // 
            this.btnZoomToggle.BackColor = System.Drawing.Color.DimGray;
            this.btnZoomToggle.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnZoomToggle.BackgroundImage")));
            this.btnZoomToggle.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.btnZoomToggle.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnZoomToggle.ForeColor = System.Drawing.Color.White;
            this.btnZoomToggle.Location = new System.Drawing.Point(13, 254);
            this.btnZoomToggle.Name = "btnZoomToggle";
            this.btnZoomToggle.Padding = new System.Windows.Forms.Padding(0, 0, 16, 0);
            this.btnZoomToggle.Size = new System.Drawing.Size(188, 54);
            this.btnZoomToggle.TabIndex = 8;
            this.btnZoomToggle.Text = "ZOOM TOGGLE";
            this.btnZoomToggle.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnZoomToggle.UseVisualStyleBackColor = false;
            this.btnZoomToggle.Click += new System.EventHandler(this.btnZoomToggle_Click);
            // 
            // FormRemoteSettings
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Black;
            this.ClientSize = new System.Drawing.Size(415, 322);
            this.Controls.Add(this.tableLayoutPanel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "FormRemoteSettings";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Remote Camera Settings";
            this.TopMost = true;
            this.tableLayoutPanel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Button btnPictureSize;
        private System.Windows.Forms.Button btnPictureQuality;
        private System.Windows.Forms.Button btnFocusMode;
        private System.Windows.Forms.Button btnFlashMode;
        private System.Windows.Forms.Button btnRecordDuration;
        private System.Windows.Forms.Button btnVideoSize;
        private System.Windows.Forms.Button btnPreviewQuality;
        private System.Windows.Forms.Button btnPreviewSize;
        private System.Windows.Forms.Button btnGpsToggle;
        private System.Windows.Forms.Button btnZoomToggle;
    }
}
