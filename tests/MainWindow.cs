/*
 * Wraps a shown FormMain and its own FakeCamera for a test. The form runs on the test's thread, so
 * it only handles events while WaitFor or Dispose pumps messages with Application.DoEvents.
 * ConnectWifi types the camera's address, clicks connect, accepts on the camera side and waits for
 * the connected status.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

namespace CameraRemotePCSync.Tests
{
    /// <summary>
    /// FormMain shown on the test's thread, with its controls found by name as a user sees them,
    /// and a camera to connect it to.
    /// </summary>
    internal sealed class MainWindow : IDisposable
    {
        public readonly FormMain Form = new FormMain();
        public readonly FakeCamera Camera = new FakeCamera();

        public MainWindow()
        {
            Form.Show();
            Application.DoEvents();
        }

        public T Get<T>(string name) where T : Control
        {
            // Finds the control at any depth and takes the first match. A missing name throws
            // IndexOutOfRangeException, and a wrong type throws InvalidCastException.
            return (T)Form.Controls.Find(name, true)[0];
        }

        public void Click(string button)
        {
            Get<Button>(button).PerformClick();
        }

        public void ConnectWifi()
        {
            Get<TextBox>("txtIp").Text = "127.0.0.1";
            Get<TextBox>("txtPort").Text = Camera.Port.ToString();
            Click("btnWifiConnect");
            Camera.Accept();
            WaitFor(() => Status.StartsWith("Connected remote."));
        }

        public string Status
        {
            get { return Get<Label>("lblStatus").Text; }
        }

        public bool Shows(string line)
        {
            return Get<ListBox>("lstMessages").Items.Cast<object>().Any(item => item.ToString() == line);
        }

        /// <summary>
        /// Runs the window's messages until the condition holds.
        /// </summary>
        public static void WaitFor(Func<bool> condition)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!condition())
            {
                // After 10 seconds the wait throws TimeoutException, so a stuck test fails instead
                // of hanging.
                if (watch.ElapsedMilliseconds > 10000)
                {
                    throw new TimeoutException("The window did not get there.");
                }
                Application.DoEvents();
                Thread.Sleep(20);
            }
        }

        public void Dispose()
        {
            // The form is closed before the camera is disposed, so it drops its link first; the
            // last DoEvents handles the pending close messages.
            Form.Close();
            Form.Dispose();
            Camera.Dispose();
            Application.DoEvents();
        }
    }
}
