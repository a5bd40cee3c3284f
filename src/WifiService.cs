/*
 * Keeps a TCP connection to a remote camera service. It reads keyword-tagged, ":::"-separated text
 * messages on a background worker and turns each into DataReceivedEvent or MessageEvent calls.
 * Connect blocks on connectDone until ConnectCallback finishes; on success ConnectCallback wraps
 * the socket in mStream and starts a BackgroundWorker that runs the Connected read loop. Headers
 * that announce a byte length make the loop read exactly that many more bytes from mStream through
 * GetPreviewData, PrepareFileData or PrepareFileListData, which share the fields msgs, dataLength
 * and mFileReceiveResult. Send writes a CRLF-terminated command and blocks on sendDone, and during
 * long binary reads a bare CRLF is sent about once a second. Stop, ConnectionFailed and
 * ConnectionLost close the stream and socket and report through ConnectionEvent.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.ComponentModel;
using System.Windows.Forms;
using InTheHand.Net;
using InTheHand.Net.Sockets;
using System.Text.RegularExpressions;

using System.IO;

namespace CameraRemotePCSync
{
    /// <summary>
    /// Per-receive state for the ReceiveCallback path: the socket being read, a fixed 1024-byte
    /// buffer refilled by each BeginReceive, and a StringBuilder that collects the decoded text
    /// across callbacks.
    /// </summary>
    class StateObject
    {
        public Socket workSocket = null;
        public const int BufferSize = 1024;
        public byte[] buffer = new byte[BufferSize];
        public StringBuilder sb = new StringBuilder();
    }

    /// <summary>
    /// One connection to one endpoint. Received payloads are exposed both in event args and in the
    /// public fields mPreviewData, mFileData and mRemoteFileListData, and each new message of that
    /// kind overwrites them.
    /// </summary>
    public class WifiServiceSync_Save
    {
        public event ConnectionEventHandler ConnectionEvent;
        public event DataReceivedEventHandler DataReceivedEvent;
        public event MessageEventHandler MessageEvent;

        public int Port;
        /// <summary>
        /// Every constructor sets this to this, and it is passed as the sender of every event
        /// raised by the class.
        /// </summary>
        WifiServiceSync_Save mWifiService;
        IPEndPoint ServerIp;
        Socket mSocket;
        NetworkStream mStream;
        /// <summary>
        /// Written from the caller's thread, the connect callback and the worker thread; no lock
        /// guards it.
        /// </summary>
        ConnectionStatus Status;
        /// <summary>
        /// A new worker is created on each successful connect, and its DoWork is the Connected
        /// loop.
        /// </summary>
        BackgroundWorker mReceiver;
        // ManualResetEvent instances signal completion.  
        private ManualResetEvent connectDone = new ManualResetEvent(false);
        /// <summary>
        /// Reset before each BeginSend and set by SendCallback, or by Send's catch, so Send returns
        /// only after the asynchronous send has completed or failed.
        /// </summary>
        private ManualResetEvent sendDone = new ManualResetEvent(false);
        /// <summary>
        /// Set only in the error paths of Connected and ReceiveCallback; no code in this class
        /// waits on it.
        /// </summary>
        private ManualResetEvent receiveDone = new ManualResetEvent(false);

        /// <summary>
        /// Text of the current read in the worker loop, cleared at the top of each iteration.
        /// </summary>
        String msg;
        /// <summary>
        /// Latest preview, file and folder-list bytes; each is null after a failed or refused read
        /// of that kind.
        /// </summary>
        public byte[] mPreviewData, mFileData, mRemoteFileListData;
        public int mRemoteFileListCount;
        /// <summary>
        /// Outcome of the last file or folder-list read: 0 while pending, 1 when all announced
        /// bytes arrived, 2 when the remote reports no file or folder, 3 on an error or a malformed
        /// header.
        /// </summary>
        public int mFileReceiveResult;
        public Image mPreviewImage;
        /// <summary>
        /// Byte count parsed from the second ":::" field of the last binary header; the three read
        /// helpers share it.
        /// </summary>
        int dataLength;
        /// <summary>
        /// Result of the latest ":::" split; almost every branch overwrites it, so its contents
        /// hold only until the next split.
        /// </summary>
        private String[] msgs;
        public void SetStatus(ConnectionStatus status) { Status = status; }
        public ConnectionStatus GetStatus() { return Status; }
        public void SetVideoStatus(int status) { mVideoStatus = status; }
        public int GetVideoStatus() { return mVideoStatus; }

        /// <summary>
        /// Decodes mPreviewData lazily and caches the image; the worker also sets mPreviewImage
        /// after each new preview, which replaces the cache. A null decode is not cached, so
        /// decoding is tried again on the next call, and until it succeeds
        /// AppShared.PreviewImagePrevious is returned.
        /// </summary>
        public Image GetPreviewImage()
        {
            if (mPreviewImage == null)
            {
                mPreviewImage = AppShared.byteArrayToImage(mPreviewData);
            }
            if (mPreviewImage == null)
            {
                return AppShared.PreviewImagePrevious;
            }
            return mPreviewImage;
        }
        /// <summary>
        /// Connect parses Ip and Port afresh on every call, so both can be changed between
        /// connections.
        /// </summary>
        public string Ip = "0.0.0.0";
        private int mVideoStatus = 2;
        public int CamNumber = 1;

        /// <summary>
        /// Leaves ServerIp null and Port at 0; Connect builds the endpoint from Ip and Port, so
        /// both must be set before connecting.
        /// </summary>
        public WifiServiceSync_Save()
        {
            mWifiService = this;
            mStream = null;
            mSocket = null;
            ServerIp = null;

            SetStatus(ConnectionStatus.None);
        }
        /// <summary>
        /// IPAddress.Parse throws FormatException on a malformed address, so a bad ip fails here,
        /// before any connect.
        /// </summary>
        public WifiServiceSync_Save(String ip, int port)
        {
            mWifiService = this;

            mStream = null;
            mSocket = null;

            Ip = ip;
            Port = port;
            ServerIp = new IPEndPoint(IPAddress.Parse(Ip), Port);
            SetStatus(ConnectionStatus.None);
        }

        /// <summary>
        /// Builds the same state as the two-argument constructor.
        /// </summary>
        public WifiServiceSync_Save(String ip, int port, Object obj)
        {
            mWifiService = this;

            mStream = null;
            mSocket = null;

            Ip = ip;
            Port = port;
            ServerIp = new IPEndPoint(IPAddress.Parse(Ip), Port);
            SetStatus(ConnectionStatus.None);
        }

        /// <summary>
        /// Closes the stream before the socket, and calls Shutdown only while the socket still
        /// reports Connected. Closing usually makes the worker's blocking read fail, and its catch
        /// then calls ConnectionLost and so Stop again; the null checks reduce that second pass to
        /// resetting status and raising events. Even a deliberate stop raises LostConnection with
        /// "Connection closed.", and all exceptions are swallowed.
        /// </summary>
        public void Stop()
        {
            try
            {
                if (mStream != null)
                {
                    mStream.Close();
                    mStream = null;
                }
                if (mSocket != null)
                {
                    if (mSocket.Connected)
                    {
                        mSocket.Shutdown(SocketShutdown.Both);
                    }
                    mSocket.Close();
                    mSocket = null;
                }
                SetStatus(ConnectionStatus.None);
                if (ConnectionEvent != null)
                {
                    ConnectionEvent.Invoke(mWifiService, new ConnectionEventArgs(ConnectionStatus.LostConnection, "Connection closed."));
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Stop runs first and raises its own LostConnection event, so listeners see LostConnection
        /// and then FailedToConnect, and the None status that Stop sets is replaced at once.
        /// </summary>
        void ConnectionFailed()
        {
            try
            {
                Stop();
                SetStatus(ConnectionStatus.FailedToConnect);
                if (ConnectionEvent != null)
                {
                    ConnectionEvent.Invoke(mWifiService, new ConnectionEventArgs(ConnectionStatus.FailedToConnect, "Connection failed."));
                }
            }
            catch (Exception ex)
            {
            }
        }
        /// <summary>
        /// Same order as ConnectionFailed: Stop's "Connection closed." event comes first, then
        /// "Connection lost." with status LostConnection.
        /// </summary>
        void ConnectionLost()
        {
            try
            {
                Stop();
                SetStatus(ConnectionStatus.LostConnection);
                if (ConnectionEvent != null)
                {
                    ConnectionEvent.Invoke(mWifiService, new ConnectionEventArgs(ConnectionStatus.LostConnection, "Connection lost."));
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Blocks the caller until ConnectCallback signals connectDone, whether the connect
        /// succeeded or failed, and creates a fresh socket on every call.
        /// </summary>
        public void Connect()
        {
            try
            {
                SetStatus(ConnectionStatus.Connecting);
                ServerIp = new IPEndPoint(IPAddress.Parse(Ip), Port);
                mSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                // Resetting before BeginConnect keeps a signal left by an earlier call from
                // releasing WaitOne at once.
                connectDone.Reset();
                mSocket.BeginConnect(ServerIp, new AsyncCallback(ConnectCallback), mSocket);
                connectDone.WaitOne();
            }
            catch (Exception ex)
            {
                // Reached when parsing or BeginConnect throws, before any wait; the event stays
                // signaled until the next Connect resets it.
                connectDone.Set();
            }
        }

        /// <summary>
        /// Runs on a thread-pool thread when the asynchronous connect completes.
        /// </summary>
        private void ConnectCallback(IAsyncResult ar)
        {
            try
            {
                Socket client = (Socket)ar.AsyncState;
                client.EndConnect(ar);
                // connectDone is signaled before mStream and the worker exist, so Connect can
                // return while mStream is still null. Send uses mSocket directly and works then,
                // but Write needs mStream.
                connectDone.Set();
                SetStatus(ConnectionStatus.Connected);
                // ConnectionEvent needs a subscriber before Connect is called; with none, this
                // Invoke throws and the catch below reports the connect as failed.
                ConnectionEvent.Invoke(mWifiService, new ConnectionEventArgs(ConnectionStatus.Connected, "Connected remote. " + client.RemoteEndPoint.ToString()));
                mStream = new NetworkStream(mSocket);
                mReceiver = new BackgroundWorker();
                mReceiver.WorkerSupportsCancellation = true;
                mReceiver.DoWork += Connected;
                // RunWorkerAsync runs Connected on a thread-pool thread, so every event the loop
                // raises arrives off the UI thread, and Windows Forms handlers must marshal to it
                // themselves.
                mReceiver.RunWorkerAsync();
            }
            catch (Exception ex)
            {
                connectDone.Set();
                ConnectionFailed();
            }
        }

        /// <summary>
        /// Each iteration does one read of up to 4096 bytes and treats that chunk as the whole
        /// message set to inspect. A keyword split across two reads is not seen, and several
        /// keywords in one read each fire their own branch. A zero-byte read or any exception
        /// leaves through the catch, which calls ConnectionLost.
        /// </summary>
        void Connected(object sender, DoWorkEventArgs e)
        {
            try
            {
                byte[] buf = new byte[4096];
                while (mSocket.Connected){
                    msg = "";
                    int bytesRead = 0;
                    if (mStream.CanRead)
                    {
                        bytesRead = mStream.Read(buf, 0, buf.Length);
                        if (bytesRead == 0)
                        {
                            throw new IOException("Connection closed.");
                        }
                        // UTF-8 text is used only to find keywords; the DATASTART branch decodes
                        // the same bytes again as ISO-8859-1 to recover binary image bytes.
                        msg = Encoding.UTF8.GetString(buf, 0, bytesRead);
                        // Removes one trailing "\n\r" and then one trailing "\r\n"; for example
                        // "PHOTORESULT:::0\r\n" becomes "PHOTORESULT:::0".
                        if (msg.EndsWith("\n\r"))
                        {
                            msg = msg.Remove(msg.Length - 2);
                        }
                        if (msg.EndsWith("\r\n"))
                        {
                            msg = msg.Remove(msg.Length - 2);
                        }

                        // Set by the CAMERASETTINGS, FOCUSINFO and EVINFO branches. It causes a
                        // 100 ms pause and stops the DATASTART preview read for this iteration.
                        bool bDelayed = false;
                        // The keyword may sit anywhere in the read. The search takes the first
                        // CRLF-separated line that starts with it after dropping one leading
                        // ":::"; for example "OK\r\n:::CAMERASETTINGS:::a:::b" yields
                        // "CAMERASETTINGS:::a:::b".
                        if (msg.StartsWith("CAMERASETTINGS") || msg.Contains("CAMERASETTINGS"))
                        {
                            try
                            {
                                String[] lines = Regex.Split(msg, "\r\n");
                                String foundLine = "";
                                foreach (String s in lines)
                                {
                                    String s1 = s.Trim();
                                    if (s1.StartsWith(":::"))
                                        s1 = s1.Remove(0, 3);
                                    if (s1.StartsWith("CAMERASETTINGS"))
                                    {
                                        foundLine = s1;
                                        break;
                                    }
                                }
                                // When no line starts with the keyword, for example when it sits
                                // in the middle of a line, the whole message is split and passed
                                // on instead.
                                if (!foundLine.Equals(""))
                                {
                                    msgs = Regex.Split(foundLine, ":::");
                                    // CamSettings carries the whole matching line, not a single
                                    // field.
                                    DataReceivedEvent.Invoke(mWifiService, new DataReceivedEventArgs(ReceivedDataType.CamSettings, foundLine, null, 0));
                                }
                                else
                                {
                                    msgs = Regex.Split(msg, ":::");
                                    DataReceivedEvent.Invoke(mWifiService, new DataReceivedEventArgs(ReceivedDataType.CamSettings, msg, null, 0));
                                }

                            }
                            catch (Exception ex)
                            {
                            }
                            bDelayed = true;
                        }
                        if (msg.StartsWith("FOCUSINFO") || msg.Contains("FOCUSINFO"))
                        {
                            try
                            {
                                String[] lines = Regex.Split(msg, "\r\n");
                                String foundLine = "";
                                foreach (String s in lines)
                                {
                                    String s1 = s.Trim();
                                    if (s1.StartsWith(":::"))
                                        s1 = s1.Remove(0, 3);
                                    if (s1.StartsWith("FOCUSINFO"))
                                    {
                                        foundLine = s1;
                                        break;
                                    }
                                }
                                if (!foundLine.Equals(""))
                                {
                                    msgs = Regex.Split(foundLine, ":::");
                                    // Only the second field is passed, so "FOCUSINFO:::3" gives
                                    // "3". A line without ":::" makes msgs[1] throw, the empty
                                    // catch swallows it, and no event is raised.
                                    DataReceivedEvent.Invoke(mWifiService, new DataReceivedEventArgs(ReceivedDataType.FocusInfo, msgs[1], null, 0));
                                }
                                else
                                {
                                    msgs = Regex.Split(msg, ":::");
                                    DataReceivedEvent.Invoke(mWifiService, new DataReceivedEventArgs(ReceivedDataType.FocusInfo, msgs[1], null, 0));
                                }
                            }
                            catch (Exception ex)
                            { }
                            bDelayed = true;
                        }
                        if (msg.StartsWith("EVINFO") || msg.Contains("EVINFO"))
                        {
                            try
                            {
                                String[] lines = Regex.Split(msg, "\r\n");
                                String foundLine = "";
                                foreach (String s in lines)
                                {
                                    String s1 = s.Trim();
                                    if (s1.StartsWith(":::"))
                                        s1 = s1.Remove(0, 3);
                                    if (s1.StartsWith("EVINFO"))
                                    {
                                        foundLine = s1;
                                        break;
                                    }
                                }
                                if (!foundLine.Equals(""))
                                {
                                    msgs = Regex.Split(foundLine, ":::");
                                    // As with FocusInfo, only the second field is passed:
                                    // "EVINFO:::-1" gives "-1".
                                    DataReceivedEvent.Invoke(mWifiService, new DataReceivedEventArgs(ReceivedDataType.EvInfo, msgs[1], null, 0));
                                }
                                else
                                {
                                    msgs = Regex.Split(msg, ":::");
                                    DataReceivedEvent.Invoke(mWifiService, new DataReceivedEventArgs(ReceivedDataType.EvInfo, msgs[1], null, 0));
                                }
                            }
                            catch (Exception ex)
                            { }
                            bDelayed = true;
                        }
                        // This branch has no try block of its own and leaves bDelayed false. An
                        // exception from a handler here goes to the loop's outer catch and ends
                        // the connection, where the branches above would swallow it.
                        if (msg.StartsWith("BATTERYDISK") || msg.Contains("BATTERYDISK"))
                        {
                            String[] lines = Regex.Split(msg, "\r\n");
                            String foundLine = "";
                            foreach (String s in lines)
                            {
                                String s1 = s.Trim();
                                if (s1.StartsWith(":::"))
                                    s1 = s1.Remove(0, 3);
                                if (s1.StartsWith("BATTERYDISK"))
                                {
                                    foundLine = s1;
                                    break;
                                }
                            }
                            if (!foundLine.Equals(""))
                            {
                                msgs = Regex.Split(foundLine, ":::");
                                DataReceivedEvent.Invoke(mWifiService, new DataReceivedEventArgs(ReceivedDataType.BatteryDisk, foundLine, null, 0));
                            }
                            else
                            {
                                msgs = Regex.Split(msg, ":::");
                                DataReceivedEvent.Invoke(mWifiService, new DataReceivedEventArgs(ReceivedDataType.BatteryDisk, msg, null, 0));
                            }
                        }

                        if (bDelayed)
                        {
                            Thread.Sleep(100);
                        }

                        // Acted on only when none of the three delayed branches matched in this
                        // read.
                        if (msg.StartsWith("DATASTART") || msg.Contains("DATASTART"))
                        {
                            if (!bDelayed)
                            {
                                String[] lines = Regex.Split(msg, "\r\n");
                                String foundLine = "", imageStart = "";
                                // Once the header line has been seen, the next line triggers
                                // taking the rest of the raw read as the image start. If the
                                // header is the last line, nothing is taken and every image byte
                                // comes from the stream.
                                foreach (String s in lines)
                                {
                                    String s1 = s.Trim();
                                    if (foundLine.Length > 0)
                                    {
                                        // The image's first bytes: all that follows the header
                                        // line in this read, one char a byte (ISO-8859-1).
                                        String raw = Encoding.GetEncoding(28591).GetString(buf, 0, bytesRead);
                                        // For the raw read "DATASTART:::5\r\nABC", the CRLF after
                                        // "DATASTART" is at index 13, so imageStart is "ABC":
                                        // three of the five bytes, with two more read from the
                                        // stream.
                                        imageStart = raw.Substring(raw.IndexOf("\r\n", raw.IndexOf("DATASTART")) + 2);
                                        break;
                                    }
                                    if (s1.StartsWith(":::"))
                                        s1 = s1.Remove(0, 3);
                                    if (s1.StartsWith("DATASTART"))
                                    {
                                        foundLine = s1;
                                    }
                                }

                                // The rest of the image is read on this worker thread, and the
                                // loop resumes only after the whole image has arrived or the read
                                // has failed and returned null.
                                mPreviewData = GetPreviewData(foundLine, imageStart, mStream);
                                mPreviewImage = AppShared.byteArrayToImage(mPreviewData);
                                // Raised even when mPreviewData is null, so handlers must check
                                // the byte array.
                                DataReceivedEvent.Invoke(mWifiService, new DataReceivedEventArgs(ReceivedDataType.PreviewImageInfo, msg, mPreviewData, 0));
                            }
                        }

                        // From here on, each keyword must begin the read; the earlier
                        // search-anywhere logic is not applied.
                        if (msg.StartsWith("PHOTORESULT"))
                        {
                            msgs = Regex.Split(msg, ":::");
                            // The event carries 12 when the second field is missing or is not an
                            // integer.
                            int ret = 12;
                            try  {
                                ret = int.Parse(msgs[1]);
                            }
                            catch (Exception ex)
                            {
                            }
                            DataReceivedEvent.Invoke(mWifiService, new DataReceivedEventArgs(ReceivedDataType.PhotoResult, msg, null, ret));
                        }

                        if (msg.StartsWith("FOLDERFILES"))
                        {
                            // Reads the announced list bytes from the stream and sets
                            // mFileReceiveResult before the event is raised.
                            mRemoteFileListData = PrepareFileListData(msg);
                            DataReceivedEvent.Invoke(mWifiService, new DataReceivedEventArgs(ReceivedDataType.Folders, msg, mRemoteFileListData, mRemoteFileListCount));
                        }
                        if (msg.Length > 1)
                        {
                            // The outcome is chosen by substring of the second field, checked in
                            // the order NOFILE, SUCCESS, ERROR; "FILEDELETE:::SUCCESS" shows
                            // "Remote file updated.", and a field matching none of them shows
                            // nothing.
                            if (msg.StartsWith("FILERENAME") || msg.StartsWith("FILEDELETE"))
                            {
                                msgs = Regex.Split(msg, ":::");
                                String s1 = msgs.Length > 1 ? msgs[1] : "";
                                if (s1.Contains("NOFILE"))
                                {
                                    MessageEvent.Invoke(mWifiService, new MessageEventArgs("File is not available, please take photo first."));
                                }
                                else if (s1.Contains("SUCCESS"))
                                {
                                    MessageEvent.Invoke(mWifiService, new MessageEventArgs("Remote file updated."));
                                }
                                else if (s1.Contains("ERROR"))
                                {
                                    MessageEvent.Invoke(mWifiService, new MessageEventArgs("Error occurred to retrieve a file, please try again."));
                                }
                            }
                        }
                        if (msg.StartsWith("FILEPREVIEWCONTENT"))
                        {
                            // Uses the single-argument overload, which seeds the image with the
                            // fifth ":::" field encoded as UTF-8 and reads the rest from mStream.
                            mPreviewData = GetPreviewData(msg);
                            mPreviewImage = AppShared.byteArrayToImage(mPreviewData);
                            DataReceivedEvent.Invoke(mWifiService, new DataReceivedEventArgs(ReceivedDataType.PreviewImageInfo, msg, mPreviewData, 0));
                        }
                        if (msg.StartsWith("FILECONTENT"))
                        {
                            // PrepareFileData raises its own progress and error messages. The
                            // event's number is mFileReceiveResult: 1 complete, 2 no file, 3
                            // error.
                            mFileData = PrepareFileData(msg);
                            DataReceivedEvent.Invoke(mWifiService, new DataReceivedEventArgs(ReceivedDataType.FileContent, msg,  mFileData, mFileReceiveResult));
                        }

                        if (msg.StartsWith("SETTINGSRESULT"))
                        {
                            msgs = Regex.Split(msg, ":::");

                            try {
                                // Both fields must parse; if either is missing or not numeric, the
                                // catch skips the event. Only setting_result is forwarded.
                                int setting_id = int.Parse(msgs[1]);
                                int setting_result = int.Parse(msgs[2]);

                                DataReceivedEvent.Invoke(mWifiService, new DataReceivedEventArgs(ReceivedDataType.SettingsResult, msg, null, setting_result));
                            }
                            catch (Exception ex)  {
                            }
                        }

                        if (msg.StartsWith("ZOOMRESULT"))
                        {
                            msgs = Regex.Split(msg, ":::");

                            try {
                                // A missing or non-numeric level skips the event, and the parsed
                                // level is the event's number.
                                int zoomlevel = int.Parse(msgs[1]);

                                DataReceivedEvent.Invoke(mWifiService, new DataReceivedEventArgs(ReceivedDataType.ZoomResultAE, msg, null, zoomlevel));
                            }
                            catch (Exception ex)  {
                            }
                        }

                        if (msg.StartsWith("VIDEORESULT"))
                        {
                            msgs = Regex.Split(msg, ":::");

                            try
                            {
                                // Both fields must parse for the event to fire, and only
                                // video_result is forwarded.
                                int video_id = int.Parse(msgs[1]);
                                int video_result = int.Parse(msgs[2]);

                                DataReceivedEvent.Invoke(mWifiService, new DataReceivedEventArgs(ReceivedDataType.VideoResult, msg, null, video_result));
                            }
                            catch (Exception ex)
                            {
                            }
                        }
                        // The else below belongs only to this check, so msg is cleared for every
                        // read that is not WIFIINFO, after all branches have used it.
                        if (msg.StartsWith("WIFIINFO"))
                        {
                            try
                            {
                                msgs = Regex.Split(msg, ":::");
                                DataReceivedEvent.Invoke(mWifiService, new DataReceivedEventArgs(ReceivedDataType.WifiInfo, msg, null, 0));
                            }
                            catch (Exception ex)
                            {
                            }
                        }
                        else
                            msg = "";
                        buf = new byte[4096];
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure in the loop, including the IOException for a zero-byte read, ends
                // the worker and reports a lost connection.
                Console.WriteLine(ex.ToString());
                receiveDone.Set();
                ConnectionLost();
            }
        }

        /// <summary>
        /// Collects UTF-8 text from successive BeginReceive completions into state.sb and starts
        /// the next receive each time. When a receive returns 0 bytes, the end of the stream, the
        /// collected text is stored in response if it has more than one character.
        /// </summary>
        private void ReceiveCallback(IAsyncResult ar)
        {
            try
            {
                StateObject state = (StateObject)ar.AsyncState;
                Socket client = state.workSocket;
                int bytesRead = client.EndReceive(ar);
                if (bytesRead > 0)
                {
                    state.sb.Append(Encoding.UTF8.GetString(state.buffer, 0, bytesRead));
                    client.BeginReceive(state.buffer, 0, StateObject.BufferSize, 0, new AsyncCallback(ReceiveCallback), state);
                }
                else
                {
                    if (state.sb.Length > 1)
                    {
                        response = state.sb.ToString();
                    }
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.ToString());
                // On a receive failure, the connection is reported lost and the socket is closed
                // and cleared as well.
                receiveDone.Set();
                ConnectionLost();
                try
                {
                    if (mSocket != null)
                    {
                        mSocket.Close();
                        mSocket = null;
                    }
                }
                catch (Exception ex1)
                {
                }
            }
        }

        /// <summary>
        /// Writes synchronously through mStream with no line terminator, unlike Send. Any failure,
        /// including a null mStream before connect has finished or after Stop, is swallowed without
        /// a result.
        /// </summary>
        public void Write(String data)
        {
            try
            {
                Byte[] buf = Encoding.UTF8.GetBytes(data);
                if (mStream.CanWrite)
                {
                    mStream.Write(buf, 0, buf.Length);
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Each of these three sends a fixed numeric command through Send, which appends CRLF.
        /// </summary>
        public void Pause()
        {
            Send("21");
        }
        public void Refresh()
        {
            Send("13");
        }
        public void StopPreview()
        {
            Send("16");
        }
 
        /// <summary>
        /// Set only by ReceiveCallback at the end of a stream.
        /// </summary>
        private String response = String.Empty;
        private String[] spliter = new String[] { ":::" }; 
        /// <summary>
        /// Appends CRLF unless the data already ends with it, so "13" goes out as "13\r\n" and
        /// "\r\n" is sent unchanged. Returns true once SendCallback signals, even when EndSend
        /// failed there. Returns false only when encoding or BeginSend throws, for example while
        /// mSocket is null.
        /// </summary>
        public bool Send(String data)
        {
            try
            {
                if (!data.EndsWith("\r\n"))
                {
                    data = data + "\r\n";
                }
                Byte[] buf = Encoding.UTF8.GetBytes(data);
                sendDone.Reset();
                mSocket.BeginSend(buf, 0, buf.Length, 0, new AsyncCallback(SendCallback), mSocket);
                // The binary read helpers also call Send, from the worker thread, so callers on
                // other threads share this same wait handle.
                sendDone.WaitOne();
                return true;
            }
            catch (Exception ex)
            {
                sendDone.Set();
                return false;
            }
        }

        /// <summary>
        /// Signals sendDone on both success and failure so that Send never waits forever on a
        /// completed operation.
        /// </summary>
        private void SendCallback(IAsyncResult ar)
        {
            try
            {
                Socket client = (Socket)ar.AsyncState;
                client.EndSend(ar);
                sendDone.Set();
            }
            catch (Exception ex)
            {
                sendDone.Set();
            }
        }

        /// <summary>
        /// Parses the length from the header's second field, seeds the buffer with msgData, and
        /// reads from stream until dataLength bytes are held. Returns null for a non-numeric header
        /// or any failure. ISO-8859-1 maps each character back to exactly one byte, so "ABC" with
        /// "DATASTART:::5" gives offset 3, and two more bytes are read.
        /// </summary>
        private byte[] GetPreviewData(String msg, String msgData, Stream stream)
        {   byte[] buf = null;
            try
            {
                dataLength = 0;
                msgs = Regex.Split(msg, ":::");

                try
                {
                    dataLength = int.Parse(msgs[1]);
                }
                catch (Exception ex)
                {
                    return null;
                }

                // The buffer starts at no more than 4096 bytes and grows through EnsureCapacity,
                // so an announced length of 10000 first allocates 4096.
                buf = new byte[Math.Min(dataLength, 4096)];

                int offset = 0;
                if (msgData.Length > 0)
                {
                    byte[] firstBytes = Encoding.GetEncoding(28591).GetBytes(msgData);
                    offset = firstBytes.Length;
                    // Seed bytes larger than the first buffer resize it to min(dataLength, seed
                    // length). A seed longer than dataLength makes the copy below run past the
                    // buffer, and the catch returns null.
                    if (offset > buf.Length)
                    {
                        Array.Resize(ref buf, Math.Min(dataLength, offset));
                    }
                    for (int i = 0; i < offset; i++)
                    {
                        buf[i] = firstBytes[i];
                    }
                }

                DateTime startOffset = DateTime.Now;
                while (offset < dataLength)
                {
                    EnsureCapacity(ref buf, offset, dataLength);
                    // The count is buf.Length minus offset, and the buffer never grows past
                    // dataLength, so a read never consumes bytes that belong to the next message;
                    // those stay in the stream for the worker loop.
                    int bytesRead = stream.Read(buf, offset, buf.Length - offset);
                    if (bytesRead <= 0)
                    {
                        throw new IOException("Connection closed.");
                    }
                    DateTime nowOffset = DateTime.Now;
                    TimeSpan diff = nowOffset.Subtract(startOffset);
                    // A read that completes more than 1000 ms after the last one sends a bare CRLF
                    // and restarts the timer.
                    if (diff.TotalMilliseconds > 1000)
                    {
                        Send("\r\n");
                        startOffset = DateTime.Now;
                    }
                    offset += bytesRead;
                }

            }
            catch (Exception ex)
            {
                // Errors here only null the result. If the connection closed, the worker loop's
                // next read returns 0 and reports the loss.
                buf = null;
            }
            return buf;
        }

        /// <summary>
        /// Same read as the three-argument overload, but the seed is the fifth ":::" field encoded
        /// as UTF-8 and the source is mStream. "FILEPREVIEWCONTENT:::5:::a:::b:::XY" seeds "XY", 2
        /// bytes, and reads 3 more.
        /// </summary>
        private byte[] GetPreviewData(String msg)
        {
            byte[] buf = null;
            try
            {
                dataLength = 0;
                msgs = Regex.Split(msg, ":::");

                try
                {
                    dataLength = int.Parse(msgs[1]);
                }
                catch (Exception ex)
                {
                    return null;
                }
                buf = new byte[Math.Min(dataLength, 4096)];

                int offset = 0;
                if (msgs.Length > 4 && msgs[4].Length > 0)
                {
                    byte[] firstBytes = Encoding.UTF8.GetBytes(msgs[4]);
                    offset = firstBytes.Length;
                    if (offset > buf.Length)
                    {
                        Array.Resize(ref buf, Math.Min(dataLength, offset));
                    }
                    for (int i = 0; i < offset; i++)
                    {
                        buf[i] = firstBytes[i];
                    }
                }

                DateTime startOffset = DateTime.Now;
                while (offset < dataLength)
                {
                    EnsureCapacity(ref buf, offset, dataLength);
                    int bytesRead = mStream.Read(buf, offset, buf.Length - offset);
                    if (bytesRead <= 0)
                    {
                        throw new IOException("Connection closed.");
                    }
                    DateTime nowOffset = DateTime.Now;
                    TimeSpan diff = nowOffset.Subtract(startOffset);
                    if (diff.TotalMilliseconds > 1000)
                    {
                        Send("\r\n");
                        startOffset = DateTime.Now;
                    }
                    offset += bytesRead;
                }

            }
            catch (Exception ex)
            {
                buf = null;
            }
            return buf;
        }
        /// <summary>
        /// Rejects NOFILE (result 2), FILEERROR, more than four fields, or a non-numeric length
        /// (result 3), each with a MessageEvent. Otherwise it raises a DataReceivedEvent for the
        /// header, reads dataLength bytes from mStream, and sets result 1 when all have arrived.
        /// </summary>
        private byte[] PrepareFileData(String msg)
        {
            mFileReceiveResult = 0;
            byte[] buf = null;
            try
            {
                dataLength = 0;
                msgs = Regex.Split(msg, ":::");
                // These checks look at the whole header text, so NOFILE anywhere in it wins over
                // FILEERROR.
                if (msg.Contains("NOFILE"))
                {
                    mFileReceiveResult = 2;
                    MessageEvent.Invoke(mWifiService, new MessageEventArgs("File is not available, please take photo first."));
                    return null;
                }
                if (msg.Contains("FILEERROR"))
                {
                    mFileReceiveResult = 3;
                    MessageEvent.Invoke(mWifiService, new MessageEventArgs("Error occurred to retrieve a file, please try again."));
                    return null;
                }

                // A header with only one field passes this check, then fails when msgs[1] is
                // parsed below, which also gives result 3.
                if (msgs.Length > 4)
                {
                    mFileReceiveResult = 3;
                    MessageEvent.Invoke(mWifiService, new MessageEventArgs("Error occurred to retrieve a file, please try again."));
                    return null;
                }

                try
                {
                    try
                    {
                        dataLength = int.Parse(msgs[1]);
                    }
                    catch (Exception ex)
                    {
                        mFileReceiveResult = 3;
                        MessageEvent.Invoke(mWifiService, new MessageEventArgs("Error occurred to retrieve a file, please try again."));
                        return null;
                    }

                    if (mFileReceiveResult == 0)  {
                        DataReceivedEvent.Invoke(mWifiService, new DataReceivedEventArgs(28, msg, null, 0));
                        buf = new byte[Math.Min(dataLength, 4096)];
                        int offset = 0;
                        String sizeOffset = "0/0";
                        DateTime startOffset = DateTime.Now;
                        while (offset < dataLength)
                        {
                            EnsureCapacity(ref buf, offset, dataLength);
                            // Reads block on the worker thread until bytes arrive; a zero-byte
                            // read means the peer closed the connection.
                            int bytesRead = mStream.Read(buf, offset, buf.Length - offset);
                            if (bytesRead <= 0)
                            {
                                throw new IOException("Connection closed.");
                            }
                            offset += bytesRead;
                            DateTime nowOffset = DateTime.Now;
                            TimeSpan diff = nowOffset.Subtract(startOffset);
                            if (diff.TotalMilliseconds > 1000)
                            {
                                Send("\r\n");
                                startOffset = DateTime.Now;
                            }
                            // Progress text after each read, for example "4096 / 10000", raised on
                            // the worker thread.
                            sizeOffset = offset.ToString() + " / " + dataLength.ToString();
                            MessageEvent.Invoke(mWifiService, new MessageEventArgs(sizeOffset));
                        }
                        mFileReceiveResult = 1;
                    }
                }
                catch (Exception ex)
                {
                    // buf keeps the partial bytes and is returned non-null with result 3, so
                    // callers must check mFileReceiveResult rather than null.
                    mFileReceiveResult = 3;
                    MessageEvent.Invoke(mWifiService, new MessageEventArgs("Error occurred to retrieve a file, please try again."));
                }
            }
            catch (Exception ex)
            {
            }
            return buf;
        }
        /// <summary>
        /// Grows the buffer only when it is full: double the size, at least 4096, capped at length,
        /// computed in long so that doubling cannot overflow int. With buf 4096 full and length
        /// 10000 it becomes 8192, and the next time 10000.
        /// </summary>
        private static void EnsureCapacity(ref byte[] buf, int filled, int length)
        {
            if (filled < buf.Length)
            {
                return;
            }
            Array.Resize(ref buf, (int)Math.Min(length, Math.Max(4096L, (long)buf.Length * 2)));
        }

        /// <summary>
        /// Works like PrepareFileData but with no progress messages and no CRLF sends, and it needs
        /// at least two fields. NOFILES or NOFOLDER gives result 2, FOLDERERROR gives 3, and a full
        /// read gives 1.
        /// </summary>
        private byte[] PrepareFileListData(String msg)
        {
            mFileReceiveResult = 0;
            byte[] buf = null;
            try
            {
                dataLength = 0;
                msgs = Regex.Split(msg, ":::");
                // "NOFILES" is checked as a whole word here, while file reads check "NOFILE".
                if (msg.Contains("NOFILES"))
                {
                    mFileReceiveResult = 2;
                    MessageEvent.Invoke(mWifiService, new MessageEventArgs("Folder (File) is not available, please take photo first."));
                    return null;
                }
                if (msg.Contains("NOFOLDER"))
                {
                    mFileReceiveResult = 2;
                    MessageEvent.Invoke(mWifiService, new MessageEventArgs("Folder (File) is not available, please take photo first."));
                    return null;
                }
                if (msg.Contains("FOLDERERROR"))
                {
                    mFileReceiveResult = 3;
                    MessageEvent.Invoke(mWifiService, new MessageEventArgs("Error occurred, please take photo first."));
                    return null;
                }

                if (msgs.Length < 2)
                {
                    mFileReceiveResult = 3;
                    MessageEvent.Invoke(mWifiService, new MessageEventArgs("Error occurred to retrieve a file, please try again."));
                    return null;
                }

                try
                {
                    try
                    {
                        dataLength = int.Parse(msgs[1]);
                    }
                    catch (Exception ex)
                    {
                        mFileReceiveResult = 3;
                        MessageEvent.Invoke(mWifiService, new MessageEventArgs("Error occurred, please take photo first."));
                        return null;
                    }

                    if (mFileReceiveResult == 0)
                    {
                        buf = new byte[Math.Min(dataLength, 4096)];
                        int offset = 0;
                        while (offset < dataLength)
                        {
                            EnsureCapacity(ref buf, offset, dataLength);
                            int bytesRead = mStream.Read(buf, offset, buf.Length - offset);
                            if (bytesRead <= 0)
                            {
                                throw new IOException("Connection closed.");
                            }
                            offset += bytesRead;
                        }
                        mFileReceiveResult = 1;
                    }
                }
                catch (Exception ex)
                {
                    // As in PrepareFileData, a failed read returns the partially filled buffer
                    // with result 3.
                    mFileReceiveResult = 3;
                    MessageEvent.Invoke(mWifiService, new MessageEventArgs("Error occurred, please take photo first."));
                }
            }
            catch (Exception ex)
            {
            }
            return buf;
        }
    }
}
