/*
 * Tests WifiServiceSync against FakeCamera without a form. CreateLink routes connection messages
 * and data events into blocking queues, so events raised on the link's threads can be taken in
 * order with a 10-second limit. A missing connection message comes back as null, while missing
 * data fails the test. The tests cover a refused connect, a camera-side close, line parsing, the
 * pause sent while no device is selected, and two links reading at once.
 */
using System;
using System.Collections.Concurrent;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Xunit;

namespace CameraRemotePCSync.Tests
{
    public class WifiServiceSyncTests
    {
        private readonly BlockingCollection<string> mConnectionMessages = new BlockingCollection<string>();
        private readonly BlockingCollection<DataReceivedEventArgs> mData = new BlockingCollection<DataReceivedEventArgs>();

        private WifiServiceSync CreateLink(int port)
        {
            WifiServiceSync link = new WifiServiceSync("127.0.0.1", port);
            // The device starts selected so that lines become data events; the pause test clears
            // it before connecting.
            link.SelectedDevice = true;
            link.ConnectionEvent += (sender, e) => mConnectionMessages.Add(e.Message);
            link.DataReceivedEvent += (sender, e) => mData.Add(e);
            link.MessageEvent += (sender, e) => { };
            return link;
        }

        private string NextConnectionMessage()
        {
            string message;
            return mConnectionMessages.TryTake(out message, 10000) ? message : null;
        }

        private DataReceivedEventArgs NextData()
        {
            DataReceivedEventArgs data;
            Assert.True(mData.TryTake(out data, 10000));
            return data;
        }

        [Fact]
        public void Connect_WhereNothingListens_ReportsFailureAndReturns()
        {
            // Starting and then stopping a listener gives a port that was just free and now
            // refuses connections.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();

            WifiServiceSync link = CreateLink(port);
            // Connect runs on its own thread so that Join can bound it and the test fails instead
            // of hanging.
            Thread connect = new Thread(link.Connect) { IsBackground = true };
            connect.Start();

            Assert.True(connect.Join(5000));
            // A failed connect is expected to report "Connection closed." and then "Connection
            // failed.".
            Assert.Equal("Connection closed.", NextConnectionMessage());
            Assert.Equal("Connection failed.", NextConnectionMessage());
        }

        [Fact]
        public void CameraClosingTheLink_ReportsConnectionLost()
        {
            using (FakeCamera camera = new FakeCamera())
            {
                WifiServiceSync link = CreateLink(camera.Port);
                link.Connect();
                camera.Accept();
                Assert.StartsWith("Connected remote.", NextConnectionMessage());

                camera.CloseLink();
                Assert.Equal("Connection closed.", NextConnectionMessage());
                Assert.Equal("Connection lost.", NextConnectionMessage());
            }
        }

        [Fact]
        public void LineTexts_FromTheFirstLineOn_AreTheLinesSent()
        {
            using (FakeCamera camera = new FakeCamera())
            {
                WifiServiceSync link = CreateLink(camera.Port);
                link.Connect();
                camera.Accept();
                camera.Send("PHOTORESULT:::1");
                camera.Send("CAMERASETTINGS:::4000x3000:::HIGH");

                DataReceivedEventArgs photoResult = NextData();
                Assert.Equal(ReceivedDataType.PhotoResult, photoResult.DataType);
                Assert.Equal(1, photoResult.Result);
                Assert.Equal("PHOTORESULT:::1", photoResult.Message);
                Assert.Equal("CAMERASETTINGS:::4000x3000:::HIGH", NextData().Message);
                link.Stop();
            }
        }

        [Fact]
        public void Lines_WhileTheDeviceIsNotSelected_AreDroppedWithOnePauseEach()
        {
            using (FakeCamera camera = new FakeCamera())
            {
                WifiServiceSync link = CreateLink(camera.Port);
                link.SelectedDevice = false;
                link.Connect();
                camera.Accept();
                camera.Send("PHOTORESULT:::1");
                // The line is not passed on; the link answers the camera with "21" instead.
                Assert.Equal("21", camera.ReadLine());

                link.SelectedDevice = true;
                link.Refresh();
                Assert.Equal("13", camera.ReadLine());
                // Checks that the dropped PHOTORESULT never became a data event, even after
                // Refresh.
                Assert.Empty(mData);
                link.Stop();
            }
        }

        [Fact]
        public void TwoLinks_KeepTheirLinesApart()
        {
            using (FakeCamera first = new FakeCamera())
            using (FakeCamera second = new FakeCamera())
            {
                WifiServiceSync firstLink = CreateLink(first.Port);
                firstLink.Connect();
                first.Accept();
                // Both links feed the same queues, so events are told apart by their content.
                WifiServiceSync secondLink = CreateLink(second.Port);
                secondLink.Connect();
                second.Accept();

                // The first link reads the file's bytes while the second takes a line.
                first.Send("FILECONTENT:::3:::a.jpg");
                // The file line raises an event of type value 28 before its 3 promised bytes
                // arrive, and the first link then waits for those bytes.
                Assert.Equal((ReceivedDataType)28, NextData().DataType);
                second.Send("PHOTORESULT:::5");
                Assert.Equal(5, NextData().Result);
                // The bytes come only after the second link's line was handled, so the first
                // link's pending read must not hold up the second link.
                first.Write(new byte[] { 1, 2, 3 });

                DataReceivedEventArgs file = NextData();
                Assert.Equal(ReceivedDataType.FileContent, file.DataType);
                Assert.Equal("FILECONTENT:::3:::a.jpg", file.Message);
                firstLink.Stop();
                secondLink.Stop();
            }
        }
    }
}
