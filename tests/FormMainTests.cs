/*
 * Drives FormMain through MainWindow. Each test shows a window, connects it to its FakeCamera,
 * sets controls and clicks buttons by name, and then checks the status label, the message list or
 * the lines the camera received. Camera messages are text lines, and some are followed by raw
 * bytes whose length is in the line. The form's reaction is awaited with WaitFor, which pumps the
 * window's messages until the expected state shows.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using CameraRemotePCSync.Controls;
using Xunit;

namespace CameraRemotePCSync.Tests
{
    public class FormMainTests
    {
        [Fact]
        public void WifiConnect_ConnectsToTheCamera_AndAMalformedAddressFails()
        {
            using (MainWindow window = new MainWindow())
            {
                window.ConnectWifi();
                Assert.Equal("Connected remote. 127.0.0.1:" + window.Camera.Port, window.Status);

                // 300 does not fit in an IPv4 byte, so this address can't be parsed. The test
                // expects a failure status, and the camera must see the earlier link closed.
                window.Get<TextBox>("txtIp").Text = "300.1.2.3";
                window.Click("btnWifiConnect");
                Assert.Equal("Connection failed.", window.Status);
                Assert.True(window.Camera.Closed.WaitOne(5000));
            }
        }

        [Fact]
        public void BluetoothConnect_ShowsPreviewFillsWifiFieldsAndDisconnects_AndAMalformedAddressFails()
        {
            using (MainWindow window = new MainWindow())
            {
                Environment.SetEnvironmentVariable("CAMERA_BLUETOOTH_PORT", window.Camera.Port.ToString());
                window.Get<TextBox>("txtDeviceAddress").Text = "00:11:22:33:44:55";
                window.Click("btnBluetoothConnect");
                // The click comes before Accept because the listener already queues the incoming
                // connection, so the PC's connect can finish first.
                window.Camera.Accept();
                MainWindow.WaitFor(() => window.Status == "Connected to 00:11:22:33:44:55");

                byte[] png = FakeCamera.Png(60, 40);
                // The header gives the PNG's byte count and its 60x40 size, and Send appends the
                // PNG bytes in the same write.
                window.Camera.Send(FakeCamera.Preview(png, 60, 40), png);
                // A WIFIINFO line is expected to fill txtIp and txtPort with its address and port.
                window.Camera.Send("WIFIINFO:::127.0.0.1:::8890");
                GridPanel panel = window.Get<GridPanel>("gridPanel");
                MainWindow.WaitFor(() => panel.Image != null && window.Get<TextBox>("txtPort").Text == "8890");
                Assert.Equal(new Size(60, 40), panel.Image.Size);
                Assert.Equal("127.0.0.1", window.Get<TextBox>("txtIp").Text);

                // Two messages arrive in one write, split by CRLF, and both are expected to show.
                window.Camera.Send("CAMERASETTINGS:::4000x3000:::HIGH\r\nPHOTORESULT:::1");
                MainWindow.WaitFor(() => window.Shows("Photo result: 1"));
                Assert.True(window.Shows("Camera settings: CAMERASETTINGS:::4000x3000:::HIGH"));

                window.Click("btnDisconnect");
                Assert.True(window.Camera.Closed.WaitOne(5000));

                // Only three pairs fail the length check in BluetoothAddress.Parse, so the status
                // is expected to be "Connection failed.".
                window.Get<TextBox>("txtDeviceAddress").Text = "00:11:22";
                window.Click("btnBluetoothConnect");
                Assert.Equal("Connection failed.", window.Status);
            }
        }

        [Fact]
        public void DisconnectAndClosingTheWindow_CloseTheLink()
        {
            using (MainWindow window = new MainWindow())
            {
                window.ConnectWifi();
                window.Click("btnDisconnect");
                Assert.Equal("Connection closed.", window.Status);
                Assert.True(window.Camera.Closed.WaitOne(5000));
            }
            // A second window with its own camera checks that closing the form, not just the
            // button, drops the link.
            using (MainWindow window = new MainWindow())
            {
                window.ConnectWifi();
                window.Form.Close();
                Assert.True(window.Camera.Closed.WaitOne(5000));
            }
        }

        [Fact]
        public void Preview_ShowsEachFrame_AndKeepsThePreviousOne()
        {
            using (MainWindow window = new MainWindow())
            {
                window.ConnectWifi();
                GridPanel panel = window.Get<GridPanel>("gridPanel");
                byte[] first = FakeCamera.Png(30, 20);
                window.Camera.Send(FakeCamera.Preview(first, 30, 20), first);
                MainWindow.WaitFor(() => panel.Image != null && panel.Image.Width == 30);
                byte[] second = FakeCamera.Png(90, 60);
                window.Camera.Send(FakeCamera.Preview(second, 90, 60), second);
                MainWindow.WaitFor(() => panel.Image.Width == 90);

                // The panel holds the same Image object as AppShared.PreviewImage, while the
                // 30-pixel frame has moved to PreviewImagePrevious.
                Assert.Same(panel.Image, AppShared.PreviewImage);
                Assert.Equal(30, AppShared.PreviewImagePrevious.Width);
            }
        }

        [Fact]
        public void PreviewButtons_SendRefreshPauseAndStop()
        {
            using (MainWindow window = new MainWindow())
            {
                window.ConnectWifi();
                window.Click("btnRefresh");
                window.Click("btnPause");
                window.Click("btnStop");
                // The lines are read in the order clicked: Refresh sends "13", Pause "21" and Stop
                // "16".
                Assert.Equal("13", window.Camera.ReadLine());
                Assert.Equal("21", window.Camera.ReadLine());
                Assert.Equal("16", window.Camera.ReadLine());
            }
        }

        [Fact]
        public void Settings_SendsTheChosenCode_AndShowsItsResult()
        {
            using (MainWindow window = new MainWindow())
            {
                window.ConnectWifi();
                // The timer starts before the click and polls every 100 ms. When it finds the
                // FormRemoteSettings dialog among the open forms, it presses btnFocusMode from the
                // message loop, so the test does not wait on the click to return first.
                Timer timer = new Timer();
                timer.Interval = 100;
                timer.Tick += delegate
                {
                    Form dialog = Application.OpenForms.OfType<FormRemoteSettings>().FirstOrDefault();
                    if (dialog != null)
                    {
                        timer.Stop();
                        ((Button)dialog.Controls.Find("btnFocusMode", true)[0]).PerformClick();
                    }
                };
                timer.Start();
                window.Click("btnSettings");
                Assert.Equal("53", window.Camera.ReadLine());

                // The line shows the result first, with the whole reply after it in parentheses.
                window.Camera.Send("SETTINGSRESULT:::53:::1");
                MainWindow.WaitFor(() => window.Shows("Settings result: 1 (SETTINGSRESULT:::53:::1)"));
            }
        }

        [Fact]
        public void CameraReports_ShowOneLineEach()
        {
            using (MainWindow window = new MainWindow())
            {
                window.ConnectWifi();
                window.Camera.Send("CAMERASETTINGS:::4000x3000:::HIGH");
                window.Camera.Send("FOCUSINFO:::AUTO");
                window.Camera.Send("EVINFO:::-1");
                window.Camera.Send("BATTERYDISK:::80:::1024");
                window.Camera.Send("PHOTORESULT:::1");
                window.Camera.Send("ZOOMRESULT:::3");
                window.Camera.Send("VIDEORESULT:::1:::2");
                window.Camera.Send("FILERENAME:::SUCCESS");
                // VIDEORESULT:::1:::2 is expected to show its third field, 2, while PHOTORESULT
                // and ZOOMRESULT show their second field.
                MainWindow.WaitFor(() => window.Shows("Video result: 2"));

                Assert.True(window.Shows("Camera settings: CAMERASETTINGS:::4000x3000:::HIGH"));
                Assert.True(window.Shows("Focus info: AUTO"));
                Assert.True(window.Shows("EV info: -1"));
                Assert.True(window.Shows("Battery and disk: BATTERYDISK:::80:::1024"));
                Assert.True(window.Shows("Photo result: 1"));
                Assert.True(window.Shows("Zoom result: 3"));
                MainWindow.WaitFor(() => window.Get<Label>("lblMessage").Text == "Remote file updated.");
            }
        }

        [Fact]
        public void FolderFiles_ListTheCameraFileNames()
        {
            using (MainWindow window = new MainWindow())
            {
                window.ConnectWifi();
                byte[] names = Encoding.UTF8.GetBytes("a.jpg\nb.jpg\n");
                // The line gives the byte count of the names (12 for "a.jpg\nb.jpg\n") and a count
                // of 2. Each newline-ended name then becomes one list item.
                window.Camera.Send("FOLDERFILES:::" + names.Length + ":::2", names);
                ListBox files = window.Get<ListBox>("lstFolderFiles");
                MainWindow.WaitFor(() => files.Items.Count == 2);
                Assert.Equal(new object[] { "a.jpg", "b.jpg" }, files.Items.Cast<object>().ToArray());
            }
        }

        [Fact]
        public void FileContent_IsSavedUnderItsName_NeverOverAnEarlierFile()
        {
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            using (MainWindow window = new MainWindow())
            {
                window.Get<TextBox>("txtSaveFolder").Text = folder;
                window.ConnectWifi();
                byte[] photo = { 1, 2, 3 };
                // Three files are expected. The first "photo.jpg" keeps its name, the repeat
                // becomes "photo_1.jpg", and the nameless one is named with eight digits, an
                // underscore and six digits.
                window.Camera.Send("FILECONTENT:::3:::photo.jpg", photo);
                window.Camera.Send("FILECONTENT:::3:::photo.jpg", photo);
                window.Camera.Send("FILECONTENT:::3", photo);
                MainWindow.WaitFor(() => Directory.Exists(folder) && Directory.GetFiles(folder).Length == 3);
                Assert.Equal(photo, File.ReadAllBytes(Path.Combine(folder, "photo_1.jpg")));
                Assert.Matches(@"^\d{8}_\d{6}\.jpg$", Directory.GetFiles(folder).Select(Path.GetFileName).Single(name => !name.StartsWith("photo")));
                MainWindow.WaitFor(() => window.Shows("File saved: " + Path.Combine(folder, "photo_1.jpg")));

                window.Camera.Send("FILECONTENT:::NOFILE");
                MainWindow.WaitFor(() => window.Get<Label>("lblMessage").Text == "File is not available, please take photo first.");

                // The line promises 99999 bytes, but only 3 arrive before the close, so the test
                // expects an error message and no cut.jpg.
                window.Camera.Send("FILECONTENT:::99999:::cut.jpg", photo);
                window.Camera.CloseLink();
                MainWindow.WaitFor(() => window.Status == "Connection lost.");
                Assert.Equal("Error occurred to retrieve a file, please try again.", window.Get<Label>("lblMessage").Text);
                Assert.False(File.Exists(Path.Combine(folder, "cut.jpg")));
            }
            Directory.Delete(folder, true);
        }

        [Fact]
        public void Overlays_FollowTheGridBoxAndTheHistogramChoice()
        {
            using (MainWindow window = new MainWindow())
            {
                window.Get<CheckBox>("chkGrid").Checked = false;
                window.Get<ComboBox>("cmbHistogram").SelectedIndex = 3;
                Assert.False(window.Get<GridPanel>("gridPanel").ShowGrid);
                Assert.Equal(Histogram.DrawMode.ColorRed, window.Get<Histogram>("histogram").GetDrawMode());
            }
        }

        [Fact]
        public void TouchFocus_SendsTheTouchInPercent()
        {
            using (MainWindow window = new MainWindow())
            {
                window.ConnectWifi();
                window.Get<CheckBox>("chkFocus").Checked = true;
                GridPanel panel = window.Get<GridPanel>("gridPanel");
                // The cursor sits at (240, 80) on a 480x320 panel, half its width and a quarter of
                // its height, so the focus line reads 50 and 25.
                panel.Size = new Size(480, 320);
                panel.SetDrawRect();
                Cursor.Position = panel.PointToScreen(new Point(panel.Width / 2, panel.Height / 4));
                // OnClick is protected, so it is invoked by reflection; the cursor was moved first
                // so that the touch point is read from there.
                Invoke(panel, "OnClick");
                Assert.Equal("FOCUS:::50:::25", window.Camera.ReadLine());
            }
        }

        [Fact]
        public void FullScreen_ShowsThePreview_AndADoubleClickReturnsToNormal()
        {
            using (MainWindow window = new MainWindow())
            {
                window.ConnectWifi();
                window.Click("btnFullScreen");
                // The full-screen panel is the only GridPanel on any open form other than the main
                // one.
                GridPanel fullScreen = Application.OpenForms.Cast<Form>().Where(form => form != window.Form)
                    .SelectMany(form => form.Controls.OfType<GridPanel>()).Single();
                Assert.Equal(GridPanel.DisplayMode.FullScreen, fullScreen.GetDisplayMode());
                byte[] png = FakeCamera.Png(48, 32);
                window.Camera.Send(FakeCamera.Preview(png, 48, 32), png);
                MainWindow.WaitFor(() => fullScreen.Image != null);

                // DoEvents handles the full-screen form's close before OpenForms is checked to
                // hold only the main form.
                Invoke(fullScreen, "OnDoubleClick");
                Application.DoEvents();
                Assert.Equal(GridPanel.DisplayMode.Normal, fullScreen.GetDisplayMode());
                Assert.Equal(new[] { window.Form }, Application.OpenForms.Cast<Form>());
            }
        }

        /// <summary>
        /// Invokes a non-public Control handler, such as OnClick, with empty event args.
        /// </summary>
        private static void Invoke(Control control, string handler)
        {
            typeof(Control).GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(control, new object[] { EventArgs.Empty });
        }
    }
}
