/*
 * Keeps one Bluetooth RFCOMM link to a remote camera device, sends it short text commands and
 * parses the CRLF-terminated reply lines, some of which are followed by a block of raw bytes.
 * BluetoothConnect, or the accept loop, opens the stream. SetConnection then wraps it in a
 * synchronized writer and marks it connected, and a thread-pool worker runs ReadMessagesToEnd,
 * which reads one line at a time and passes it to GetReceivedDataInfo. That dispatcher matches
 * keywords, splits fields on ":::", reads any payload of the advertised length straight from the
 * same stream, stores results in public fields and raises DataReceivedEvent or MessageEvent on the
 * reading thread. Handlers must be attached before connecting, because the events are raised
 * without a null check.
 */
using System;
using System.IO;
using System.Threading;

using InTheHand.Net;
using InTheHand.Net.Sockets;
using System.Text.RegularExpressions;
using System.Net.Sockets;
using System.Windows.Forms;
using System.Drawing;

namespace CameraRemotePCSync
{
    /// <summary>
    /// Holds at most one connection at a time, and all of its state lives in instance fields shared
    /// by the caller's thread and the reader thread. Callers poll the public fields or read them
    /// from inside the event handlers.
    /// </summary>
    public class BluetoothService
    {
        /// <summary>
        /// Reference to this same instance, set in the constructor and used as the sender of every
        /// raised event.
        /// </summary>
        BluetoothService mBluetoothService;

        /// <summary>
        /// Set by ConnectionCleanup before the writer is closed, so an IOException raised in the
        /// reader by that close does not report "Connection closed" a second time. SetConnection
        /// clears it again for the next link.
        /// </summary>
        bool mClosing;
        /// <summary>
        /// A non-null writer is what Send and SetConnection treat as "a connection is open".
        /// ConnectionCleanup sets it back to null.
        /// </summary>
        TextWriter mTextWriter;
        BluetoothListener mListener;
        BluetoothClient mClient;

        public bool mConnected;
        public string mDeviceName = "";
        public BluetoothAddress mAddress;
        public int mPort;
        public bool SelectedDevice = false;
        /// <summary>
        /// mIp and mPort are filled only from a WIFIINFO line. Until one arrives they keep these
        /// defaults.
        /// </summary>
        public string mIp = "0.0.0.0";

        Stream mStream;
        ManualResetEvent connectDone = new ManualResetEvent(false);
        ManualResetEvent sendDone = new ManualResetEvent(false);
        ManualResetEvent receiveDone = new ManualResetEvent(false);
        /// <summary>
        /// Line buffer for the reader, 4096 bytes. A longer line is cut at that size, and its
        /// remaining bytes are read as the next line.
        /// </summary>
        byte[] mStreamData;
        int mBytesRead;
        /// <summary>
        /// Kind of the most recent message handled. A DATASTART line sets it to Preview only when
        /// it is still None, and a failed or late preview resets it to None.
        /// </summary>
        ReceivedAction mLastDataReceiveAction = ReceivedAction.None;
        int mVideoStatus = 2; //none, preview, recording

        public int mPreviewWidth = 480;
        public int mPreviewHeight = 320;

        /// <summary>
        /// Splitter token matching the ":::" field separator used throughout the protocol parsing
        /// below.
        /// </summary>
        string[] spliter = new string[] { ":::" };

        //for event handling ------------------
        public event ConnectionEventHandler ConnectionEvent;
        public event DataReceivedEventHandler DataReceivedEvent;
        public event MessageEventHandler MessageEvent;
        /// <summary>
        /// Plain stored value. SetStatus never raises an event, so ConnectionEvent and this field
        /// are updated separately at each call site.
        /// </summary>
        private ConnectionStatus Status;
        /// <summary>
        /// One-shot timer owned by RunDelayed, which disposes the old timer and replaces it on
        /// every call.
        /// </summary>
        System.Threading.Timer gTimer;

        /// <summary>
        /// These payload fields are overwritten by the reader thread each time the matching message
        /// arrives. A reader on another thread sees whichever buffer was stored last.
        /// </summary>
        public byte[] mPreviewData = null;
        public byte[] mFileData = null;
        public byte[] mRemoteFileListData = null;
        public int mRemoteFileListCount = 0;
        /// <summary>
        /// Outcome of the last file or photo-preview download, set only by GetDownloadFileData and
        /// GetPhotoSavePreviewData. It is passed on with the FileContent event.
        /// </summary>
        public int mFileReceiveResult = 0;
        public Image mPreviewImage = null;
        /// <summary>
        /// Replaced by a new object for every DATASTART line, so it describes only the latest
        /// preview transfer.
        /// </summary>
        public AppShared.PreviewData PreviewContainer = null;

        private int dataLength = 0;
        /// <summary>
        /// Shared scratch array for field splits in GetReceivedDataInfo. It is only touched on the
        /// reader thread.
        /// </summary>
        private string[] msgs;

        /// <summary>
        /// Starts with status None and no stream. Nothing is opened until BluetoothConnect or
        /// StartListener is called.
        /// </summary>
        public BluetoothService()
        {
            mBluetoothService = this;
            SetStatus(ConnectionStatus.None);
        }

        //Connecting method to remote device using Bluetooth
        public ConnectionStatus BluetoothConnect(BluetoothAddress addr, String deviceName)
        {
            // Blocks the calling thread while connecting. On success it starts the background
            // reader and returns Connected. On any failure it closes the client, raises
            // MessageEvent, shows a message box and returns None.
            String sError, message;

            mClient = new BluetoothClient();
            try
            {
                mDeviceName = deviceName;
                mAddress = addr;
                // The service class id must match the one the remote side registers, the same id
                // StartListener advertises.
                mClient.Connect(mAddress, AppShared.OurServiceClassId);
                mStream = mClient.GetStream();
                // The writer is set up before the reader is queued, because the reader's first
                // action while no device is selected is Pause, which calls Send and needs the
                // writer.
                this.SetConnection(mStream, true, mClient.Client.RemoteEndPoint as BluetoothEndPoint);
                // The reader runs on a pool thread, so this method returns right after queueing
                // it. All later traffic is handled there.
                ThreadPool.QueueUserWorkItem(ReadMessagesToEnd_Runner, mStream);
            }
            catch (SocketException sox)
            {
                // Maps a few socket error codes to a readable hint. Any other code leaves sError
                // null, and the concatenation below treats null as empty.
                switch (sox.ErrorCode)
                {
                    case (int)SocketError.AddressAlreadyInUse:
                        sError = "Device is already connected.";
                        break;
                    case (int)SocketError.AddressNotAvailable:
                        sError = "Camera Remote Service is not running, please check remote device.";
                        break;
                    case (int)SocketError.AccessDenied:
                        sError = "Authentication failed, please check remote device authentication msg.";
                        break;
                    case (int)SocketError.TimedOut:
                        sError = "Connection Timed-out, please try again.";
                        break;
                    case (int)SocketError.HostDown:
                        sError = "Bluetooth socket error, please try again.";
                        break;
                    default:
                        sError = null;
                        break;
                }
                // For a time-out this builds "Connection Timed-out, please try again. (10060) --
                // Bluetooth connection failed: " followed by the exception text. For an unmapped
                // code the message starts with " (code) -- ".
                sError = sError + " (" + sox.ErrorCode + ") -- ";
                message = "Bluetooth connection failed: " + sox.Message;
                message = sError + message;
                mClient.Close();
                mConnected = false;
                SetStatus(ConnectionStatus.None);
                // MessageEvent is raised here on the caller's thread, not the reader thread, and
                // before the modal box, which blocks until it is dismissed.
                MessageEvent(mBluetoothService, new MessageEventArgs(message));
                MessageBox.Show(message);
            }
            catch (Exception ex)
            {
                mClient.Close();
                mConnected = false;
                SetStatus(ConnectionStatus.None);
                message = "Bluetooth connection failed: " + ex.Message;
                mConnected = false;
                SetStatus(ConnectionStatus.None);
                MessageEvent(mBluetoothService, new MessageEventArgs(message));
                MessageBox.Show(message);
            }
            // Connected only when SetConnection ran to completion. Both catch blocks have already
            // reset the status to None.
            return GetStatus();
        }

        /// <summary>
        /// Server-side path: it advertises the service under AppShared.OurServiceName and accepts
        /// incoming links on a pool thread instead of dialing out.
        /// </summary>
        void StartListener()
        {
            mListener = new BluetoothListener(AppShared.OurServiceClassId);
            mListener.ServiceName = AppShared.OurServiceName;
            mListener.Start();
            ThreadPool.QueueUserWorkItem(ListenerAccept_Runner, mListener);
        }

        /// <summary>
        /// Accepts one client, then reads it on this same thread until its stream ends, and only
        /// then loops to accept the next one. As a result, only one incoming link is served at a
        /// time.
        /// </summary>
        void ListenerAccept_Runner(Object state)
        {
            while (true)
            {
                mClient = mListener.AcceptBluetoothClient();
                mStream = mClient.GetStream();
                this.SetConnection(mStream, false, mClient.Client.RemoteEndPoint as BluetoothEndPoint);
                ReadMessagesToEnd(mStream);
            }
        }

        /// <summary>
        /// Makes a newly opened stream the active link. The outbound flag and the endpoint are not
        /// read here.
        /// </summary>
        void SetConnection(Stream peerStream, bool outbound, BluetoothEndPoint remoteEndPoint)
        {
            // A second stream arriving while a writer exists is not adopted and is not closed
            // here. Only a Connected event carrying that text is raised.
            if (null != mTextWriter)
            {
                //The new connection will be ignored because this
                //sample already has one so this shouldn't occur assuming the
                //remote peer isn't replaced by a hacker (for example).
                ConnectionEvent(this, new ConnectionEventArgs(ConnectionStatus.Connected, "Connected the device already!"));
                return;
            }
            mClosing = false;
            // The window's commands and the reader's pause and keep-alive lines write from
            // different threads.
            mTextWriter = TextWriter.Synchronized(new StreamWriter(peerStream));
            // Sets the line terminator to CRLF, so WriteLine ends every command with CR LF to
            // match the reader, which strips "\r\n".
            mTextWriter.NewLine = "\r\n";
            mConnected = true;
            ConnectionEvent(this, new ConnectionEventArgs(ConnectionStatus.Connected, "Connected to " + mDeviceName));
            SetStatus(ConnectionStatus.Connected);

        }

        /// <summary>
        /// Closing the StreamWriter also closes the underlying Bluetooth stream, which makes a
        /// blocked reader fail and leave its loop. If Close throws, the events and status update in
        /// the try block are skipped, but the writer is still set to null.
        /// </summary>
        private void ConnectionCleanup()
        {
            mClosing = true;
            if (null != mTextWriter)
            {
                try
                {
                    mTextWriter.Close();
                    mConnected = false;
                    ConnectionEvent(this, new ConnectionEventArgs(ConnectionStatus.None, "Disconnected."));
                    SetStatus(ConnectionStatus.None);
                }
                catch (Exception) { }
            }
            mTextWriter = null;
        }

        /// <summary>
        /// Has the same effect as ConnectionCleanup. Calling it a second time does nothing more,
        /// because the writer is already null.
        /// </summary>
        public void Disconnect()
        {
            ConnectionCleanup();
        }

        /// <summary>
        /// Pause, Refresh and Stop each send one fixed command code. What a code does is decided by
        /// the remote side.
        /// </summary>
        public void Pause()
        {
            Send("21");
        }

        public void Refresh()
        {
            Send("13");
        }

        public void Stop()
        {
            Send("16");
        }

        /// <summary>
        /// Returns true once the text is written and flushed. It returns false with no link, or
        /// after a failed write, which also tears the link down.
        /// </summary>
        public bool Send(string message)
        {
            if (mTextWriter == null)
            {
                ConnectionEvent(this, new ConnectionEventArgs(ConnectionStatus.None, "No connection available."));
                SetStatus(ConnectionStatus.None);
                return false;
            }
            try
            {
                // WriteLine adds another CRLF after this one. For example, Send("21") puts
                // "21\r\n\r\n" on the wire, and Send("\r\n") puts "\r\n\r\n" on the wire, which
                // the peer reads as empty lines.
                if (!message.EndsWith("\r\n"))
                {
                    message += "\r\n";
                }
                mTextWriter.WriteLine(message);
                // Flushing pushes each command out at once instead of leaving it in the
                // StreamWriter buffer.
                mTextWriter.Flush();
            }
            catch (Exception)
            {
                // LostConnection is only a passing state here. When the writer closes without
                // error, ConnectionCleanup then raises "Disconnected." and sets the status to
                // None.
                mConnected = false;
                ConnectionEvent(this, new ConnectionEventArgs(ConnectionStatus.LostConnection, "Connection lost."));
                SetStatus(ConnectionStatus.LostConnection);
                this.ConnectionCleanup();
                return false;
            }
            return true;

        }

        /// <summary>
        /// Uses the queued stream only when the field is still empty. Otherwise it reads whatever
        /// mStream holds.
        /// </summary>
        void ReadMessagesToEnd_Runner(Object state)
        {
            if (mStream == null)
                mStream = (Stream)state;

            ReadMessagesToEnd(mStream);
        }

        /// <summary>
        /// Reads lines until the stream ends, an IOException occurs or CanRead turns false. The
        /// link is then cleaned up, whichever way the loop exits.
        /// </summary>
        void ReadMessagesToEnd(Stream peer)
        {
            if (mStreamData == null)
                mStreamData = new byte[4096];
            while (true)
            {
                if (peer == null)
                    break;

                string line;
                try
                {
                    if (!peer.CanRead)
                        break;

                    // Until a device is marked selected, nothing is read. A Pause command is sent
                    // once a second, and any incoming data waits in the stream.
                    if (!SelectedDevice)
                    {
                        Pause();
                        Thread.Sleep(1000);
                        continue;
                    }
                    // One line a read, byte by byte: the bytes after a preview or file header
                    // stay in the stream for the readers below.
                    mBytesRead = 0;
                    int data;
                    // Stops at LF (byte 10), at a full buffer, or at end of stream (-1). For
                    // example, the bytes "EVINFO:::5\r\n" give mBytesRead 12 and the line
                    // "EVINFO:::5".
                    while (mBytesRead < mStreamData.Length && (data = peer.ReadByte()) != -1)
                    {
                        mStreamData[mBytesRead++] = (byte)data;
                        if (data == 10)
                            break;
                    }

                    line = System.Text.Encoding.UTF8.GetString(mStreamData, 0, mBytesRead);
                    // Only a CRLF ending is removed. A line ended by a bare LF keeps its "\n", and
                    // a cut 4096-byte line keeps all its bytes.
                    if (line.EndsWith("\r\n"))
                    line = line.Remove(line.Length - 2);
                }
                catch (System.IO.IOException)
                {   // likely the user disconnected
                    // An error during an intentional close is not reported again, because
                    // ConnectionCleanup has already raised "Disconnected.".
                    if (!mClosing)
                    {
                        mConnected = false;
                        ConnectionEvent(mBluetoothService, new ConnectionEventArgs(ConnectionStatus.None, "Connection closed."));
                        SetStatus(ConnectionStatus.None);
                    }
                    break;
                }
                // Zero bytes read means ReadByte returned -1 at once, so the peer has closed the
                // stream.
                if (line == null || mBytesRead == 0)
                {
                    mConnected = false;
                    ConnectionEvent(mBluetoothService, new ConnectionEventArgs(ConnectionStatus.None, "Connection closed."));
                    SetStatus(ConnectionStatus.None);
                    break;
                }
                // Any payload announced by this line is read from the same stream inside the
                // dispatcher. The next line is read only after that payload has been consumed.
                GetReceivedDataInfo(line, peer);

                // A fresh buffer is used for each line, so a handler that kept the old array is
                // not overwritten.
                mStreamData = new byte[4096];
            }
            ConnectionCleanup();

        }


        /// <summary>
        /// Every keyword is tested on its own, not in an else-if chain. A line that contains
        /// several keywords therefore runs several handlers in the order below. The outer catch
        /// makes any exception end the handling of this line silently, and the reader then
        /// continues with the next line.
        /// </summary>
        private void GetReceivedDataInfo(string line, Stream peer)
        {
            try
            {
                Boolean bDelayed = false;
                if (line.Contains("CAMERASETTINGS") || line.StartsWith("CAMERASETTINGS"))
                {
                    // The reader stops at the first LF, so this split usually yields the whole
                    // line as one piece. Each piece is trimmed and a leading ":::" is dropped, so
                    // ":::CAMERASETTINGS:::x" becomes "CAMERASETTINGS:::x".
                    string[] lines = Regex.Split(line, "\r\n");
                    string foundLine = "";
                    foreach (string l in lines)
                    {
                        string l1 = l.Trim();
                        if (l1.StartsWith(":::"))
                        {
                            l1 = l1.Remove(0, 3);
                        }
                        if (l1.StartsWith("CAMERASETTINGS"))
                        {
                            foundLine = l1;
                            break;
                        }
                    }
                    // When no piece starts with the keyword, for example when it appears mid-line,
                    // the untrimmed whole line is passed on instead.
                    if (!foundLine.Equals(""))
                    {
                        mLastDataReceiveAction = ReceivedAction.CameraSetting;
                        DataReceivedEvent(mBluetoothService, new DataReceivedEventArgs(ReceivedDataType.CamSettings, foundLine));
                    }
                    else
                    {
                        mLastDataReceiveAction = ReceivedAction.CameraSetting;
                        DataReceivedEvent(mBluetoothService, new DataReceivedEventArgs(ReceivedDataType.CamSettings, line));
                    }
                    // After a settings, focus or EV line, the reader pauses 250 ms before checking
                    // further keywords. Zoom and battery lines do not cause this pause.
                    bDelayed = true;
                }
                // Unlike the other blocks, the zoom block does not strip a leading ":::". Field 1
                // must parse as an integer: "ZOOMRESULT:::3" raises ZoomResultAE with result 3,
                // and a non-number raises nothing.
                if (line.Contains("ZOOMRESULT"))
                {
                    string[] lines = Regex.Split(line, "\r\n");
                    string foundLine = "";
                    foreach (string l in lines)
                    {
                        if (l.Trim().StartsWith("ZOOMRESULT"))
                        {
                            foundLine = l.Trim();
                            break;
                        }
                    }
                    if (!foundLine.Equals(""))
                    {
                        mLastDataReceiveAction = ReceivedAction.ZoomResult;
                        msgs = Regex.Split(foundLine, ":::");
                        try
                        {
                            int result = int.Parse(msgs[1]);
                            DataReceivedEvent(mBluetoothService, new DataReceivedEventArgs(ReceivedDataType.ZoomResultAE, foundLine, null, result));
                        }
                        catch (Exception) { }
                    }
                    else
                    {
                        mLastDataReceiveAction = ReceivedAction.ZoomResult;
                        msgs = Regex.Split(line, ":::");
                        try
                        {
                            int result = int.Parse(msgs[1]);
                            DataReceivedEvent(mBluetoothService, new DataReceivedEventArgs(ReceivedDataType.ZoomResultAE, line, null, result));
                        }
                        catch (Exception) { }
                    }
                }
                // Only the text of field 1 is passed on, so "FOCUSINFO:::abc" delivers "abc". A
                // line with no field 1 throws into the outer catch, and every later keyword check
                // is skipped for that line.
                if (line.Contains("FOCUSINFO"))
                {
                    string[] lines = Regex.Split(line, "\r\n");
                    string foundLine = "";
                    foreach (string l in lines)
                    {
                        string l1 = l.Trim();
                        if (l1.StartsWith(":::"))
                        {
                            l1 = l1.Remove(0, 3);
                        }
                        if (l1.StartsWith("FOCUSINFO"))
                        {
                            foundLine = l1;
                            break;
                        }
                    }
                    mLastDataReceiveAction = ReceivedAction.FocusInfo;
                    if (!foundLine.Equals(""))
                    {
                        msgs = Regex.Split(foundLine, ":::");
                        DataReceivedEvent(mBluetoothService, new DataReceivedEventArgs(ReceivedDataType.FocusInfo, msgs[1]));
                    }
                    else
                    {
                        msgs = Regex.Split(line, ":::");
                        DataReceivedEvent(mBluetoothService, new DataReceivedEventArgs(ReceivedDataType.FocusInfo, msgs[1]));
                    }
                    bDelayed = true;
                }
                // Works the same way as FOCUSINFO: field 1 of the trimmed EVINFO piece is
                // delivered as the event text.
                if (line.Contains("EVINFO"))
                {
                    string[] lines = Regex.Split(line, "\r\n");
                    string foundLine = "";
                    foreach (string l in lines)
                    {
                        string l1 = l.Trim();
                        if (l1.StartsWith(":::"))
                        {
                            l1 = l1.Remove(0, 3);
                        }
                        if (l1.StartsWith("EVINFO"))
                        {
                            foundLine = l1;
                            break;
                        }
                    }
                    mLastDataReceiveAction = ReceivedAction.EvInfo;
                    if (!foundLine.Equals(""))
                    {
                        msgs = Regex.Split(foundLine, ":::");
                        DataReceivedEvent(mBluetoothService, new DataReceivedEventArgs(ReceivedDataType.EvInfo, msgs[1]));
                    }
                    else
                    {
                        msgs = Regex.Split(line, ":::");
                        DataReceivedEvent(mBluetoothService, new DataReceivedEventArgs(ReceivedDataType.EvInfo, msgs[1]));
                    }
                    bDelayed = true;
                }
                // Passes the whole matched line, not a single field, so the handler splits it
                // itself.
                if (line.Contains("BATTERYDISK"))
                {
                    string[] lines = Regex.Split(line, "\r\n");
                    string foundLine = "";
                    foreach (string l in lines)
                    {
                        string l1 = l.Trim();
                        if (l1.StartsWith(":::"))
                        {
                            l1 = l1.Remove(0, 3);
                        }
                        if (l1.StartsWith("BATTERYDISK"))
                        {
                            foundLine = l1;
                            break;
                        }
                    }
                    mLastDataReceiveAction = ReceivedAction.BatteryDisk;
                    if (!foundLine.Equals(""))
                    {
                        msgs = Regex.Split(foundLine, ":::");
                        DataReceivedEvent(mBluetoothService, new DataReceivedEventArgs(ReceivedDataType.BatteryDisk, foundLine));
                    }
                    else
                    {
                        msgs = Regex.Split(line, ":::");
                        DataReceivedEvent(mBluetoothService, new DataReceivedEventArgs(ReceivedDataType.BatteryDisk, line));
                    }
                }
                if (bDelayed)
                {
                    Thread.Sleep(250);
                }
                // The header fields after splitting on ":::" are 1 = byte count, 2 = width, 3 =
                // height. For example, "DATASTART:::15000:::480:::320" reads exactly 15000
                // following bytes and sets the preview size to 480x320.
                if (line.Contains("DATASTART"))//preview data with byte[]
                {
                    if (mLastDataReceiveAction == ReceivedAction.None)
                    {
                        mLastDataReceiveAction = ReceivedAction.Preview;
                    }
                    PreviewContainer = new AppShared.PreviewData();
                    bool bResult = GetPreviewData(line, peer, PreviewContainer);
                    // A failed or incomplete transfer returns at once, so any later keyword in
                    // this line is not handled.
                    if (bResult == false || PreviewContainer.Completed == false)
                    {
                        mLastDataReceiveAction = ReceivedAction.None;
                        return;
                    }
                    // The previous image is disposed before it is replaced. Any caller still
                    // holding the instance from GetPreviewImage then has a disposed Image.
                    if (mPreviewImage != null)
                    {
                        mPreviewImage.Dispose();
                    }
                    mPreviewImage = AppShared.byteArrayToImage(PreviewContainer.ImageData);
                    mPreviewData = PreviewContainer.ImageData;
                    PreviewContainer.CompletedDateTime = DateTime.Now;
                    // The event fires only when GetDataDuration reports less than 3000. Otherwise
                    // the new image is still stored in the fields, but no event is raised and the
                    // last action is reset.
                    int duration = PreviewContainer.GetDataDuration();
                    if (duration < 3000)
                    {
                        DataReceivedEvent(mBluetoothService, new DataReceivedEventArgs(ReceivedDataType.PreviewImageInfo, line, mPreviewData));
                    }
                    else
                    {
                        mLastDataReceiveAction = ReceivedAction.None;
                    }
                }
                // The event is raised even when the download failed and mFileData is null.
                // mFileReceiveResult (1, 2 or 3) tells the handler the outcome.
                if (line.Contains("FILECONTENT"))//file contents with no bit map
                {
                    mLastDataReceiveAction = ReceivedAction.FileContent;
                    mFileData = GetDownloadFileData(line, peer);
                    DataReceivedEvent(mBluetoothService, new DataReceivedEventArgs(ReceivedDataType.FileContent, line, mFileData, mFileReceiveResult));
                }
                // "FILEPREVIEWCONTENT" does not contain "FILECONTENT" as a substring, so only one
                // of these two blocks runs for a given header.
                if (line.Contains("FILEPREVIEWCONTENT"))//preview data with byte[]
                {
                    mPreviewData = GetPhotoSavePreviewData(line, peer);
                    if (mPreviewImage != null)
                    {
                        mPreviewImage.Dispose();
                    }
                    mPreviewImage = AppShared.byteArrayToImage(mPreviewData);
                    DataReceivedEvent(mBluetoothService, new DataReceivedEventArgs(ReceivedDataType.PreviewImageInfo, line, mPreviewData));
                }
                // Both field 1 and field 2 must parse, but only field 2 is passed on:
                // "SETTINGSRESULT:::4:::1" gives result 1, and an unparsable field gives no event.
                if (line.Contains("SETTINGSRESULT"))
                {
                    mLastDataReceiveAction = ReceivedAction.SettingsResult;
                    msgs = Regex.Split(line, ":::");
                    try
                    {
                        int idx = int.Parse(msgs[1]);
                        int result = int.Parse(msgs[2]);
                        DataReceivedEvent(mBluetoothService, new DataReceivedEventArgs(ReceivedDataType.SettingsResult, line, null, result));
                    }
                    catch (Exception)
                    {
                    }
                }
                if (line.Contains("PHOTORESULT"))
                {
                    mLastDataReceiveAction = ReceivedAction.PhotoResult;
                    msgs = Regex.Split(line, ":::");
                    // The starting value is never sent, because the event is raised only after
                    // field 1 parses and overwrites it.
                    int result = 12;
                    try
                    {
                        result = int.Parse(msgs[1]);
                        DataReceivedEvent(mBluetoothService, new DataReceivedEventArgs(ReceivedDataType.PhotoResult, line, null, result));
                    }
                    catch (Exception)
                    {
                    }
                }
                // Same shape as SETTINGSRESULT: both fields must be integers, and only field 2
                // becomes the result.
                if (line.Contains("VIDEORESULT"))
                {
                    mLastDataReceiveAction = ReceivedAction.VideoResult;
                    msgs = Regex.Split(line, ":::");
                    try
                    {
                        int idx = int.Parse(msgs[1]);
                        int result = int.Parse(msgs[2]);
                        DataReceivedEvent(mBluetoothService, new DataReceivedEventArgs(ReceivedDataType.VideoResult, line, null, result));
                    }
                    catch (Exception)
                    {
                    }
                }
                // The event carries the raw list bytes and the count from field 2. On a NOFILE,
                // NOFOLDER or error reply the data is null and the count keeps its previous value.
                if (line.Contains("FOLDERFILES"))
                {
                    mLastDataReceiveAction = ReceivedAction.FolderFiles;
                    mRemoteFileListData = PrepareFileListData(line, peer);
                    DataReceivedEvent(mBluetoothService, new DataReceivedEventArgs(ReceivedDataType.Folders, line, mRemoteFileListData, mRemoteFileListCount));
                }
                // Rename and delete replies only produce a user message through
                // ShowFileActionResult. No DataReceivedEvent is raised for them.
                if (line.Contains("FILERENAME") || line.Contains("FILEDELETE"))
                {
                    mLastDataReceiveAction = ReceivedAction.FileAction;
                    ShowFileActionResult(line);
                }
                if (line.Contains("WIFIINFO"))
                {
                    try
                    {
                        // "WIFIINFO:::ip:::port" stores the address first. If the port then fails
                        // to parse, mIp is already updated, mPort is not, and no event fires.
                        msgs = Regex.Split(line, ":::");
                        mIp = msgs[1];
                        mPort = int.Parse(msgs[2]);
                        DataReceivedEvent(mBluetoothService, new DataReceivedEventArgs(ReceivedDataType.WifiInfo, line));
                    }
                    catch (Exception) { }
                }
            }
            catch (Exception)
            {
                
            }
        }

        /// <summary>
        /// Reads the payload of a DATASTART header into a new array. Any exception is swallowed, so
        /// the result can be null, partly filled, or complete, with no indication of which.
        /// </summary>
        private byte[] GetPreviewData(string line, Stream peer)
        {
            int dataLength;
            byte[] imageData = null;
            try
            {
                string[] msgs = Regex.Split(line, ":::");
                mPreviewWidth = int.Parse(msgs[2]);
                mPreviewHeight = int.Parse(msgs[3]);
                dataLength = int.Parse(msgs[1]);
                imageData = new byte[dataLength];
                int totalReceivedBytes = 0;
                DateTime start = DateTime.Now;
                while (totalReceivedBytes < dataLength)
                {
                    // Read can return fewer bytes than asked, so the loop advances the offset
                    // until dataLength is reached. A return of 0 or less means the stream ended
                    // mid-payload.
                    int receivedBytes = peer.Read(imageData, totalReceivedBytes, dataLength - totalReceivedBytes);
                    if (receivedBytes <= 0)
                    {
                        throw new EndOfStreamException();
                    }
                    DateTime end = DateTime.Now;
                    if (end.Subtract(start).TotalMilliseconds > 1000)
                    {
                        // While a long payload is arriving, an empty-line command is sent at most
                        // about once a second. This is why the writer is synchronized.
                        Send("\r\n");
                        start = DateTime.Now;
                    }
                    totalReceivedBytes += receivedBytes;
                }
            }
            catch (Exception)
            {
            }
            return imageData;
        }

        /// <summary>
        /// Fills the caller's PreviewData. If null is passed, a local object is created, and the
        /// caller never sees it. Returns false on any parse or read error, in which case ImageData
        /// is left unset.
        /// </summary>
        private bool GetPreviewData(string line, Stream peer, AppShared.PreviewData previewData)
        {
            bool bResult = true;
            if (previewData == null)
            {
                previewData = new AppShared.PreviewData();
            }
            previewData.StartDateTime = DateTime.Now;
            // Completed starts as true. It is set to false only when the loop below breaks out
            // early.
            previewData.Completed = true;
            byte[] imageData = null;
            try
            {
                string[] msgs = Regex.Split(line, ":::");
                mPreviewWidth = int.Parse(msgs[2]);
                mPreviewHeight = int.Parse(msgs[3]);
                int dataLength = int.Parse(msgs[1]);
                imageData = new byte[dataLength];
                int totalReceivedBytes = 0;
                DateTime start = DateTime.Now;
                while (totalReceivedBytes < dataLength)
                {
                    int receivedBytes = peer.Read(imageData, totalReceivedBytes, dataLength - totalReceivedBytes);
                    if (receivedBytes <= 0)
                    {
                        throw new EndOfStreamException();
                    }
                    DateTime end = DateTime.Now;
                    TimeSpan elapsed = end.Subtract(start);
                    if (elapsed.TotalMilliseconds > 1000)
                    {
                        Send("\r\n");
                        start = DateTime.Now;
                    }
                    totalReceivedBytes += receivedBytes;
                    if (previewData.StartDateTime.Subtract(previewData.StartDateTime).Milliseconds > 3000)
                    {
                        previewData.Completed = false;
                        break;
                    }
                }
                previewData.ImageData = imageData;
            }
            catch (Exception)
            {
                bResult = false;
            }
            return bResult;
        }

        /// <summary>
        /// Downloads the payload of a FILECONTENT header "…:::length". It sets mFileReceiveResult
        /// to 1 (ok), 2 (NOFILE in the header) or 3 (FILEERROR, a missing length, or any
        /// exception), and returns null unless the buffer was allocated.
        /// </summary>
        private byte[] GetDownloadFileData(string line, Stream peer)
        {
            byte[] fileData = null;
            try
            {
                string[] msgs = Regex.Split(line, ":::");
                if (line.Contains("NOFILE"))
                {
                    mFileReceiveResult = 2; //no file
                    mBluetoothService.MessageEvent(mBluetoothService, new MessageEventArgs("File is not available, please take photo first."));
                    return fileData;
                }
                if (line.Contains("FILEERROR"))
                {
                    mFileReceiveResult = 3; //data error
                    mBluetoothService.MessageEvent(mBluetoothService, new MessageEventArgs("Error occurred to retrieve a file, please try again."));
                    return fileData;
                }
                if (msgs.Length < 2)
                {
                    mFileReceiveResult = 3; //data error
                    mBluetoothService.MessageEvent(mBluetoothService, new MessageEventArgs("Error occurred to retrieve a file, please try again."));
                    return fileData;
                }
                int dataLength = int.Parse(msgs[1]);
                fileData = new byte[dataLength];
                int totalReceivedBytes = 0;
                DateTime start = DateTime.Now;
                while (totalReceivedBytes < dataLength)
                {
                    int receivedBytes = peer.Read(fileData, totalReceivedBytes, dataLength - totalReceivedBytes);
                    if (receivedBytes <= 0)
                    {
                        throw new EndOfStreamException();
                    }
                    totalReceivedBytes += receivedBytes;
                    DateTime end = DateTime.Now;
                    TimeSpan elapsed = end.Subtract(start);
                    if (elapsed.TotalMilliseconds > 1000)
                    {
                        Send("\r\n");
                        start = DateTime.Now;
                    }
                    // A progress message is raised after every chunk, such as "1024 / 5000", so
                    // the handler runs once per Read call.
                    mBluetoothService.MessageEvent(mBluetoothService, new MessageEventArgs(totalReceivedBytes.ToString() + " / " + dataLength.ToString()));
                }
                mFileReceiveResult = 1; //ok
            }
            catch (Exception)
            {
                mFileReceiveResult = 3; //data error
                mBluetoothService.MessageEvent(mBluetoothService, new MessageEventArgs("Error occurred to retrieve a file, please try again."));
            }
            return fileData;
        }

        /// <summary>
        /// Has the same header checks and result codes as GetDownloadFileData. It sends no
        /// keep-alive and reports no progress, only one message at the end.
        /// </summary>
        private byte[] GetPhotoSavePreviewData(string line, Stream peer)
        {
            byte[] previewData = null;
            try
            {
                string[] msgs = Regex.Split(line, ":::");
                if (line.Contains("NOFILE"))
                {
                    mFileReceiveResult = 2; //no file
                    mBluetoothService.MessageEvent(mBluetoothService, new MessageEventArgs("File is not available, please take photo first."));
                    return previewData;
                }
                if (line.Contains("FILEERROR"))
                {
                    mFileReceiveResult = 3; //data error
                    mBluetoothService.MessageEvent(mBluetoothService, new MessageEventArgs("Error occurred to retrieve a file, please try again."));
                    return previewData;
                }
                if (msgs.Length < 2)
                {
                    mFileReceiveResult = 3; //data error
                    mBluetoothService.MessageEvent(mBluetoothService, new MessageEventArgs("Error occurred to retrieve a file, please try again."));
                    return previewData;
                }
                int dataLength = int.Parse(msgs[1]);
                previewData = new byte[dataLength];
                int totalReceivedBytes = 0;
                while (totalReceivedBytes < dataLength)
                {
                    int receivedBytes = peer.Read(previewData, totalReceivedBytes, dataLength - totalReceivedBytes);
                    if (receivedBytes <= 0)
                    {
                        throw new EndOfStreamException();
                    }
                    totalReceivedBytes += receivedBytes;
                }
                mFileReceiveResult = 1; //ok
                mBluetoothService.MessageEvent(mBluetoothService, new MessageEventArgs("Remote photo preview..."));
            }
            catch (Exception)
            {
                mFileReceiveResult = 3; //data error
                mBluetoothService.MessageEvent(mBluetoothService, new MessageEventArgs("Error occurred to retrieve a file, please try again."));
            }
            return previewData;
        }

        /// <summary>
        /// The header carries field 1 = byte count and field 2 = entry count. A missing field 2
        /// throws into the catch, which returns null and leaves mRemoteFileListCount unchanged.
        /// </summary>
        private byte[] PrepareFileListData(string line, Stream peer)
        {
            byte[] remoteData = null;
            try
            {
                string[] msgs = Regex.Split(line, ":::");
                // The negative replies are checked before the length, so a header containing
                // NOFILE or NOFOLDER never reads any payload.
                if (line.Contains("NOFILE") || line.Contains("NOFOLDER"))
                {
                    mBluetoothService.MessageEvent(mBluetoothService, new MessageEventArgs("Folder (File) is not available, please take photo first."));
                    return remoteData;
                }
                if (line.Contains("FOLDERERROR"))
                {
                    mBluetoothService.MessageEvent(mBluetoothService, new MessageEventArgs("Error occurred, please take photo first."));
                    return remoteData;
                }
                if (msgs.Length < 2)
                {
                    mBluetoothService.MessageEvent(mBluetoothService, new MessageEventArgs("Error occurred to retrieve a file, please try again."));
                    return remoteData;
                }
                int dataLength = int.Parse(msgs[1]);
                mRemoteFileListCount = int.Parse(msgs[2]);
                remoteData = new byte[dataLength];
                int totalReceivedBytes = 0;
                while (totalReceivedBytes < dataLength)
                {
                    int receivedBytes = peer.Read(remoteData, totalReceivedBytes, dataLength - totalReceivedBytes);
                    if (receivedBytes <= 0)
                    {
                        throw new EndOfStreamException();
                    }
                    totalReceivedBytes += receivedBytes;
                }
            }
            catch (Exception)
            {
                mBluetoothService.MessageEvent(mBluetoothService, new MessageEventArgs("Error occurred, please take photo first."));
            }
            return remoteData;
        }

        /// <summary>
        /// Turns a rename or delete reply into a single user message. Any header containing "ERROR"
        /// anywhere counts as a failure, and a header with at least one ":::" field counts as
        /// success.
        /// </summary>
        private void ShowFileActionResult(string line)
        {
            try
            {
                string[] msgs = Regex.Split(line, ":::");
                if (line.Contains("NOFILE"))
                {
                    mBluetoothService.MessageEvent(mBluetoothService, new MessageEventArgs("File is not available, please take photo first."));
                    return;
                }
                if (line.Contains("ERROR"))
                {
                    mBluetoothService.MessageEvent(mBluetoothService, new MessageEventArgs("Error occurred, please take photo first."));
                    return;
                }
                if (msgs.Length < 2)
                {
                    mBluetoothService.MessageEvent(mBluetoothService, new MessageEventArgs("Error occurred to retrieve a file, please try again."));
                    return;
                }
                mBluetoothService.MessageEvent(mBluetoothService, new MessageEventArgs("Remote file updated."));
            }
            catch (Exception)
            {
            }
        }
        private void AssertOnUiThread()
        {
        }

        public void SetStatus(ConnectionStatus status)
        {
            this.Status = status;
        }

        public ConnectionStatus GetStatus()
        {
            return this.Status;
        }

        /// <summary>
        /// Only stores the value given. Nothing in this class reads it except GetVideoStatus.
        /// </summary>
        public void SetVideoStatus(int status)
        {
            this.mVideoStatus = status;
        }

        public int GetVideoStatus()
        {
            return this.mVideoStatus;
        }

        /// <summary>
        /// Builds the image lazily, trying mPreviewData first and then the container, and caches
        /// it. The returned instance is the same shared one that the reader disposes when the next
        /// preview arrives.
        /// </summary>
        public Image GetPreviewImage()
        {
            if (mPreviewImage == null)
            {
                if (mPreviewData != null)
                {
                    mPreviewImage = AppShared.byteArrayToImage(mPreviewData);
                }
                else if (PreviewContainer != null && PreviewContainer.ImageData != null)
                {
                    mPreviewImage = AppShared.byteArrayToImage(PreviewContainer.ImageData);
                }
            }
            if (mPreviewImage == null)
            {
                return null;
            }
            return mPreviewImage;
        }
        delegate void RefreshCurrent();

        /// <summary>
        /// Runs the action once, after delay milliseconds, on a thread-pool thread. Disposing the
        /// previous timer first means that only the latest call's action can still fire if the
        /// earlier one has not run yet.
        /// </summary>
        void RunDelayed(RefreshCurrent action, int delay)
        {
            if (gTimer != null)
            {
                try
                {
                    gTimer.Dispose();
                }
                catch (Exception) { gTimer = null; }
            }
            gTimer = new System.Threading.Timer(delegate(object obj)
            {
                action();
            }, null, delay, System.Threading.Timeout.Infinite);
        }
    }
}
