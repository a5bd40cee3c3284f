/*
 * Checks a BluetoothService linked over the TCP port named by CAMERA_BLUETOOTH_PORT. While no
 * device is selected it sends "21" to the camera, and once the device is selected and Refresh is
 * called it sends "13".
 */
using System;
using InTheHand.Net;
using Xunit;

namespace CameraRemotePCSync.Tests
{
    public class BluetoothServiceTests
    {
        [Fact]
        public void WhileTheDeviceIsNotSelected_TheLinkWaitsBetweenPauses()
        {
            using (FakeCamera camera = new FakeCamera())
            {
                // BluetoothClient.Connect reads this variable when it connects, so the variable
                // must be set before BluetoothConnect is called.
                Environment.SetEnvironmentVariable("CAMERA_BLUETOOTH_PORT", camera.Port.ToString());
                BluetoothService link = new BluetoothService();
                link.ConnectionEvent += (sender, e) => { };
                link.DataReceivedEvent += (sender, e) => { };
                link.MessageEvent += (sender, e) => { };
                Assert.Equal(ConnectionStatus.Connected, link.BluetoothConnect(BluetoothAddress.Parse("00:11:22:33:44:55"), "camera"));
                camera.Accept();
                Assert.Equal("21", camera.ReadLine());

                link.SelectedDevice = true;
                link.Refresh();
                Assert.Equal("13", camera.ReadLine());
                link.Disconnect();
            }
        }
    }
}
