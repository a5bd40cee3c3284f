/*
 * A TCP client for a remote camera service that exchanges text lines ending in CRLF and, after
 * certain header lines, raw binary payloads. Connect opens the socket and blocks until
 * ConnectCallback signals; the callback then wraps the socket in a NetworkStream and starts a
 * BackgroundWorker running Connected. Connected rebuilds lines byte by byte and routes them.
 * Preview headers go to preparePreviewData, FILECONTENT headers go to prepareFileData, and every
 * other line goes to processData, which raises events by message tag. mDataString and mDataValues
 * hold the current line for all of these methods. Attach the event handlers before Connect,
 * because several paths invoke them without a null check.
 */
using System;
using System.ComponentModel;
using System.Text;
using System.Threading;
using System.Net.Sockets;
using System.Net;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using System.IO;
using System.Drawing;

namespace CameraRemotePCSync
{
    /// <summary>
    /// One instance owns one socket and one reader thread. Events are raised from thread-pool or
    /// worker threads, never from the UI thread, so Windows Forms handlers must marshal to the
    /// control thread before touching controls.
    /// </summary>
    public class WifiServiceSync
    {
        /// <summary>
        /// Connect resets this event, starts BeginConnect and waits on it; ConnectCallback sets it
        /// on success and on failure, so the waiting caller is always released.
        /// </summary>
        private ManualResetEvent connectDone = new ManualResetEvent(false);
        /// <summary>
        /// Gives Send its blocking behaviour: Send resets it before BeginSend and waits;
        /// SendCallback sets it whether EndSend succeeds or throws.
        /// </summary>
        private ManualResetEvent sendDone = new ManualResetEvent(false);
        /// <summary>
        /// Set by the receive loop and ReceiveCallback when they end on an exception.
        /// </summary>
        private ManualResetEvent receiveDone = new ManualResetEvent(false);

        /// <summary>
        /// Parsed with IPAddress.Parse on every Connect, so changing Ip or Port between connections
        /// takes effect on the next Connect.
        /// </summary>
        public string Ip = "0.0.0.0";
        public int Port;
        /// <summary>
        /// While false, Connected reads and discards incoming bytes, and sends Pause each time a
        /// line-feed byte arrives, instead of dispatching lines.
        /// </summary>
        public bool SelectedDevice;
        /// <summary>
        /// Always this instance; passed as the sender argument of every event.
        /// </summary>
        private WifiServiceSync mWifiService;

        private IPEndPoint ServerIp = null;
        private Socket mSocket = null;
        /// <summary>
        /// Created only after the connection succeeds; Stop closes it and sets it back to null. All
        /// binary payload reads and Write go through it.
        /// </summary>
        private NetworkStream mStream = null;
        private ConnectionStatus Status;
        /// <summary>
        /// Runs Connected as the receive loop for the current connection; a new worker is created
        /// on each successful connect.
        /// </summary>
        private BackgroundWorker mReceiver = null;
        /// <summary>
        /// The last complete line, with CRLF, trailing NULs and surrounding whitespace removed.
        /// processData branches and the file readers pass it on to handlers as the message text.
        /// </summary>
        public string mDataString = "";

        private String msg;
        /// <summary>
        /// Raw bytes of the last preview frame that passed processPreviewData; GetPreviewImage
        /// decodes from it when no cached image exists.
        /// </summary>
        public byte[] mPreviewData = null;
        public byte[] mFileData = null;
        public byte[] mRemoteFileListData = null;
        /// <summary>
        /// Passed as the integer argument of the Folders event raised by processData.
        /// </summary>
        public int mRemoteFileListCount = 0;
        /// <summary>
        /// Static, so it is shared by every instance: it is true while any instance is inside
        /// processData and reset in its finally block.
        /// </summary>
        public static bool mDataProcessing = false;
        public static DateTime mDataProcessingStart = DateTime.Now;
        /// <summary>
        /// Outcome code set by the file readers: 0 while reading, 1 when the full payload arrived,
        /// 2 when the service reported no file or folder, 3 on an error message, bad length or
        /// failed read.
        /// </summary>
        public int mFileReceiveResult = 0;
        private int mVideoStatus = 2;
        public int CamNumber = 1;
        /// <summary>
        /// Cached decode of the latest preview. processPreviewData replaces it with each new frame,
        /// and GetPreviewImage fills it lazily when it is null.
        /// </summary>
        public Image mPreviewImage = null;

        /// <summary>
        /// Leaves ServerIp null and Ip at its default; set Ip and Port before calling Connect,
        /// which builds the endpoint itself.
        /// </summary>
        public WifiServiceSync()
        {
            mWifiService = this;
            mStream = null;
            mSocket = null;
            ServerIp = null;
            SetStatus(ConnectionStatus.None);
        }

        /// <summary>
        /// IPAddress.Parse runs here, so an invalid address string throws FormatException out of
        /// the constructor rather than failing later in Connect.
        /// </summary>
        public WifiServiceSync(string ip, int port)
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
        /// The third argument is not stored or used; construction matches the two-argument
        /// overload.
        /// </summary>
        public WifiServiceSync(string ip, int port, object obj)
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
        /// Only stores the value; no ConnectionEvent is raised here.
        /// </summary>
        public void SetStatus(ConnectionStatus status)
        {
            Status = status;
        }

        public ConnectionStatus GetStatus()
        {
            return Status;
        }

        public void SetVideoStatus(int status)
        {
            mVideoStatus = status;
        }

        public int GetVideoStatus()
        {
            return mVideoStatus;
        }

        /// <summary>
        /// Returns the cached image, or decodes one on first use. mPreviewData takes priority over
        /// PreviewContainer.ImageData. For example, after a frame has been processed, mPreviewImage
        /// is already set and is returned unchanged. If only PreviewContainer holds bytes, those
        /// bytes are decoded and cached. With neither source present, the result is null.
        /// </summary>
        public Image GetPreviewImage()
        {
            if (mPreviewImage == null)
            {
                if (mPreviewData != null)
                {
                    mPreviewImage = AppShared.byteArrayToImage(mPreviewData);
                }
                else if (PreviewContainer != null)
                {
                    if (PreviewContainer.ImageData != null)
                    {
                        mPreviewImage = AppShared.byteArrayToImage(PreviewContainer.ImageData);
                    }
                }
            }
            if(mPreviewImage == null)
                return null;

            return mPreviewImage;
        }

        /// <summary>
        /// Replaced with a new instance at the start of every preview payload read by
        /// preparePreviewData.
        /// </summary>
        public AppShared.PreviewData PreviewContainer = null;

        /// <summary>
        /// Filled by ReceiveCallback with the accumulated text once the peer stops sending.
        /// </summary>
        string response = string.Empty;

        /// <summary>
        /// Raised with Connected, FailedToConnect or LostConnection states; Stop also raises
        /// LostConnection on every call.
        /// </summary>
        public event ConnectionEventHandler ConnectionEvent;
        public event DataReceivedEventHandler DataReceivedEvent;
        public event MessageEventHandler MessageEvent;
        private string[] spliter = new String[] { ":::" };

        /// <summary>
        /// Closes the stream first, then the socket, and swallows any exception. It raises
        /// LostConnection with "Connection closed." each time it runs, so when ConnectionFailed or
        /// ConnectionLost call it, listeners receive two events in a row: this one, then the
        /// specific failure. Closing the stream and socket also ends the blocking reads of the
        /// worker loop.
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
                    // Shutdown is only valid on a connected socket, so it is skipped when the link
                    // has already dropped; Close runs in both cases.
                    if (mSocket.Connected)
                        mSocket.Shutdown(SocketShutdown.Both);
                    mSocket.Close();
                    mSocket = null;
                }

                // ConnectionFailed and ConnectionLost overwrite this None status right after Stop
                // returns.
                SetStatus(ConnectionStatus.None);
                if (this.ConnectionEvent != null)
                    this.ConnectionEvent(mWifiService, new ConnectionEventArgs(ConnectionStatus.LostConnection, "Connection closed."));
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Tears down through Stop, then records FailedToConnect and raises the matching event.
        /// Called when EndConnect or the post-connect setup throws.
        /// </summary>
        private void ConnectionFailed()
        {
            try
            {
                Stop();

                SetStatus(ConnectionStatus.FailedToConnect);
                if (this.ConnectionEvent != null)
                    this.ConnectionEvent(mWifiService, new ConnectionEventArgs(ConnectionStatus.FailedToConnect, "Connection failed."));
            }
            catch (Exception ex)
            {
            }
        }
        /// <summary>
        /// Called from the receive paths when reading fails or the peer closes the stream; ends
        /// with LostConnection status and a "Connection lost." event.
        /// </summary>
        private void ConnectionLost()
        {
            try
            {
                Stop();

                SetStatus(ConnectionStatus.LostConnection);
                if (this.ConnectionEvent != null)
                    this.ConnectionEvent(mWifiService, new ConnectionEventArgs(ConnectionStatus.LostConnection, "Connection lost."));
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Blocks the calling thread until ConnectCallback sets connectDone, which covers both
        /// success and failure. If Ip does not parse, the catch releases the event and returns, and
        /// no ConnectionEvent is raised for that attempt.
        /// </summary>
        public void Connect()
        {
            try
            {
                SetStatus(ConnectionStatus.Connecting);

                // Rebuilt here so the current Ip and Port are used even when the instance was
                // created with the parameterless constructor.
                ServerIp = new IPEndPoint(IPAddress.Parse(Ip), this.Port);

                mSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                // Clears any signal left by an earlier attempt, so WaitOne cannot return before
                // this connect completes.
                connectDone.Reset();
                // The socket is passed as the async state so the callback completes the same
                // socket it started.
                mSocket.BeginConnect(ServerIp, new AsyncCallback(ConnectCallback), mSocket);

                // Wait for connect.
                connectDone.WaitOne();

            }
            catch (Exception e)
            {
                connectDone.Set();
            }
        }

        /// <summary>
        /// Runs on a thread-pool thread. connectDone is set before the status changes to Connected,
        /// so Connect can return while GetStatus still reports Connecting for a moment.
        /// </summary>
        private void ConnectCallback(IAsyncResult ar)
        {
            try
            {
                Socket client = (Socket)ar.AsyncState;

                // Throws when the connect was refused or timed out; the catch then releases
                // Connect and reports FailedToConnect.
                client.EndConnect(ar);

                connectDone.Set();

                SetStatus(ConnectionStatus.Connected);
                // Handlers for the Connected event run before mStream exists, so they cannot yet
                // use Write; Send works because it uses the socket directly.
                this.ConnectionEvent(mWifiService, new ConnectionEventArgs(ConnectionStatus.Connected,
                    "Connected remote. " + client.RemoteEndPoint.ToString()));

                mStream = new NetworkStream(mSocket);

                // The receive loop runs on its own worker thread, so the blocking single-byte
                // reads in Connected do not hold up the connect callback or the caller.
                mReceiver = new System.ComponentModel.BackgroundWorker();
                mReceiver.WorkerSupportsCancellation = true;
                mReceiver.DoWork += new System.ComponentModel.DoWorkEventHandler(Connected);
                mReceiver.RunWorkerAsync();
            }
            catch (Exception e)
            {
                connectDone.Set();
                ConnectionFailed();
            }
        }

        /// <summary>
        /// Reads the binary preview frame that follows a DATASTART or FILEPREVIEWCONTENT line.
        /// Field 1 of the header gives the byte count. For example, "DATASTART:::5120" makes it
        /// read exactly 5120 bytes from the stream before the line reader resumes. A missing or
        /// non-numeric length makes int.Parse throw; the catch swallows this, and no frame or event
        /// is produced.
        /// </summary>
        private void preparePreviewData(NetworkStream stream)
        {
            try
            {
                // A fresh container per frame; Completed starts true, and processPreviewData skips
                // any frame where it ends up false.
                this.PreviewContainer = new AppShared.PreviewData();
                this.PreviewContainer.StartDateTime = DateTime.Now;
                this.PreviewContainer.Completed = true;

                // Colons have no special meaning in a regular expression, so this is a literal
                // split on ":::". It also overwrites the shared mDataValues.
                mDataValues = Regex.Split(mDataString, ":::");
                // A header with no length field, such as a bare "DATASTART", reads nothing, and
                // the following bytes are treated as text lines.
                if (mDataValues != null && mDataValues.Length > 1)
                {
                    int length = int.Parse(mDataValues[1]);
                    mBufferBytesPreview = new byte[length];
                    int offset = 0;
                    DateTime startOffset = DateTime.Now;
                    while (offset < length)
                    {
                        // Read may return fewer bytes than asked, so the loop keeps reading until
                        // the count is met. A return of 0 means the peer closed the connection and
                        // becomes an IOException.
                        int data = stream.Read(mBufferBytesPreview, offset, length - offset);
                        if (data <= 0)
                            throw new IOException("Connection closed.");

                        // Send `\r\n` to the server every 1 sec.
                        DateTime nowOffset = DateTime.Now;
                        TimeSpan diff = nowOffset.Subtract(startOffset);
                        // Sends a bare CRLF at most once per second during long reads. Send blocks
                        // this reader thread until the write completes.
                        if (diff.TotalMilliseconds > 1000)
                        {
                            Send("\r\n");
                            startOffset = DateTime.Now;
                        }

                        offset += data;
                        TimeSpan dataDiff = this.PreviewContainer.StartDateTime.Subtract(this.PreviewContainer.StartDateTime);
                        if (dataDiff.Milliseconds > 3000)
                        {
                            this.PreviewContainer.Completed = false;
                            break;
                        }
                    }

                    this.PreviewContainer.ImageData = mBufferBytesPreview;
                    this.processPreviewData(this.PreviewContainer.ImageData);
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Decodes the frame into mPreviewImage and stores the raw bytes, then stamps the
        /// completion time. It raises PreviewImageInfo, with the header line as text, only when
        /// PreviewContainer.GetDataDuration() returns under 3000. If no DataReceivedEvent handler
        /// is attached, the exception is swallowed, but the image fields are already updated.
        /// </summary>
        private void processPreviewData(byte[] data)
        {
            try
            {
                if (this.PreviewContainer.Completed == false)
                {
                    return;
                }

                mPreviewImage = AppShared.byteArrayToImage(data);
                mPreviewData = data;
                this.PreviewContainer.CompletedDateTime = DateTime.Now;
                int duration = this.PreviewContainer.GetDataDuration();
                if (duration < 3000)
                {
                    this.DataReceivedEvent(mWifiService, new DataReceivedEventArgs(ReceivedDataType.PreviewImageInfo, mDataString, mPreviewData, 0));
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Shared by every payload reader; each resets it to 0 before parsing its own length.
        /// </summary>
        private int dataLength = 0;
        /// <summary>
        /// Field array used by the overloads that split their msg argument themselves, kept apart
        /// from mDataValues.
        /// </summary>
        private string[] msgs;

        /// <summary>
        /// Packs each int into four bytes in BitConverter's machine byte order, so the result holds
        /// 4 × n bytes. On a little-endian machine, [1, 256] becomes 01 00 00 00 00 01 00 00. A
        /// null array throws before the try block is reached.
        /// </summary>
        public static byte[] IntArrayToByteArray(int[] data)
        {
            byte[] result = new byte[data.Length * sizeof(int)];
            try
            {
                for (int i = 0; i < data.Length; i++)
                {
                    Array.Copy(BitConverter.GetBytes(data[i]), 0, result, i * sizeof(int), sizeof(int));
                }
            }
            catch (Exception ex)
            {
            }
            return result;
        }

        /// <summary>
        /// Unpacks four bytes per int. Trailing bytes that do not make a full int end the loop
        /// early: 6 input bytes give a one-element array, and the read at offset 4 throws
        /// ArgumentException, which is swallowed. The first value is kept.
        /// </summary>
        public static int[] ByteArrayToIntArray(byte[] data)
        {
            int[] result = new int[data.Length / sizeof(int)];
            try
            {
                for (int i = 0; i < data.Length; i += sizeof(int))
                {
                    result[i / sizeof(int)] = BitConverter.ToInt32(data, i);
                }
            }
            catch (Exception ex)
            {
            }
            return result;
        }

        /// <summary>
        /// Handles a FILECONTENT header line and reads the file body that follows it on mStream. It
        /// first checks for error tags, then parses the length from field 1 and raises a start
        /// notice, and then reads the body while reporting progress. Connected passes the returned
        /// bytes, with mFileReceiveResult, to the FileContent event. For example,
        /// "FILECONTENT:::1000:::name" has three fields, so 1000 bytes are read and the code ends
        /// at 1, while "FILECONTENT:::NOFILE" ends at 2 and returns null.
        /// </summary>
        private byte[] prepareFileData(string dataString)
        {
            mFileReceiveResult = 0;
            byte[] result = null;
            try
            {
                dataLength = 0;

                // Splits the argument itself rather than relying on mDataValues, so the checks
                // below apply exactly to the line that was passed in.
                string[] dataValues = Regex.Split(dataString, ":::");
                // These are substring tests on the whole line, and the NOFILE check runs before
                // FILEERROR, so a line that contains both is reported as code 2.
                if (dataString.Contains("NOFILE"))
                {
                    mFileReceiveResult = 2;
                    this.MessageEvent(mWifiService, new MessageEventArgs("File is not available, please take photo first."));
                    return null;
                }
                else if (dataString.Contains("FILEERROR"))
                {
                    mFileReceiveResult = 3;
                    this.MessageEvent(mWifiService, new MessageEventArgs("Error occurred to retrieve a file, please try again."));
                    return null;
                }
                else if (dataValues.Length > REMOTE_FILE_MSG_LENGTH)
                {
                    mFileReceiveResult = 3;
                    this.MessageEvent(mWifiService, new MessageEventArgs("Error occurred to retrieve a file, please try again."));
                    return null;
                }
                try
                {
                    int outLength;
                    // TryParse also accepts negative numbers. Allocating the buffer with a
                    // negative length then throws, and the inner catch reports code 3.
                    if (Int32.TryParse(dataValues[1], out outLength))
                    {
                        dataLength = outLength;
                    }
                    else
                    {
                        mFileReceiveResult = 3;
                        this.MessageEvent(mWifiService, new MessageEventArgs("Error occurred to retrieve a file, please try again."));
                        return null;
                    }


                    if (mFileReceiveResult == 0)
                    {
                        // Raised once with the header before any body byte is read, so handlers
                        // learn the transfer has started.
                        this.DataReceivedEvent(mWifiService, new DataReceivedEventArgs(
                        28,
                        dataString, null, 0));

                        result = new byte[dataLength];
                        int offset = 0;

                        string sizeOffset = "0/0";
                        DateTime startOffset = DateTime.Now;
                        while (offset < dataLength)
                        {
                            // The body is read directly from mStream immediately after the
                            // header's CRLF. The line reader is blocked inside this call, so no
                            // text line can be interleaved.
                            int data = mStream.Read(result, offset, dataLength - offset);
                            if (data <= 0)
                                throw new IOException("Connection closed.");
                            offset += data;

                            // Send `\r\n` to the server every 1 sec.
                            DateTime nowOffset = DateTime.Now;
                            TimeSpan diff = nowOffset.Subtract(startOffset);
                            if (diff.TotalMilliseconds > 1000)
                            {
                                Send("\r\n");
                                startOffset = DateTime.Now;
                            }

                            // One progress message per Read call, for example "4096 / 1000000"
                            // after the first chunk.
                            sizeOffset = offset.ToString() + " / " + dataLength.ToString();
                            this.MessageEvent(mWifiService, new MessageEventArgs(sizeOffset));
                        }

                        mFileReceiveResult = 1;
                    }
                }
                catch (Exception ex)
                {
                    // The buffer allocated so far is still returned with code 3, so callers check
                    // mFileReceiveResult before using the bytes.
                    mFileReceiveResult = 3;
                    this.MessageEvent(mWifiService, new MessageEventArgs("Error occurred to retrieve a file, please try again."));
                }

                return result;
            }
            catch (Exception ex)
            {
                mFileReceiveResult = 3;
                this.MessageEvent(mWifiService, new MessageEventArgs("Error occurred to retrieve a file, please try again."));
                return result;
            }
        }

        /// <summary>
        /// Handles the binary file list that follows a FOLDERFILES line. The tag checks use
        /// dataString, but the length comes from mDataValues, so it depends on processData having
        /// just split the same line. NOFILES and NOFOLDER both give code 2, and FOLDERERROR gives
        /// code 3. Unlike the file reader, it reports no progress and sends no keepalive.
        /// </summary>
        private byte[] prepareFileListData(string dataString)
        {
            mFileReceiveResult = 0;
            byte[] result = null;
            try
            {
                dataLength = 0;

                if (dataString.Contains("NOFILES"))
                {
                    mFileReceiveResult = 2;
                    this.MessageEvent(mWifiService, new MessageEventArgs("Folder (File) is not available, please take photo first."));
                    return null;
                }
                else if (dataString.Contains("NOFOLDER"))
                {
                    mFileReceiveResult = 2;
                    this.MessageEvent(mWifiService, new MessageEventArgs("Folder (File) is not available, please take photo first."));
                    return null;
                }
                else if (dataString.Contains("FOLDERERROR"))
                {
                    mFileReceiveResult = 3;
                    this.MessageEvent(mWifiService, new MessageEventArgs("Error occurred, please take photo first."));
                    return null;
                }
                else if (mDataValues.Length < 2)
                {
                    mFileReceiveResult = 3;
                    this.MessageEvent(mWifiService, new MessageEventArgs("Error occurred to retrieve a file, please try again."));
                    return null;
                }
                try
                {
                    int outLength;
                    if (Int32.TryParse(mDataValues[1], out outLength))
                    {
                        dataLength = outLength;
                    }
                    else
                    {
                        mFileReceiveResult = 3;
                        this.MessageEvent(mWifiService, new MessageEventArgs("Error occurred, please take photo first."));
                        return null;
                    }

                    if (mFileReceiveResult == 0)
                    {
                        // A length of 0 gives an empty array and code 1, with no bytes read.
                        result = new byte[dataLength];
                        int offset = 0;
                        while (offset < dataLength)
                        {
                            int data = mStream.Read(result, offset, dataLength - offset);
                            if (data <= 0)
                                throw new IOException("Connection closed.");
                            offset += data;
                        }

                        mFileReceiveResult = 1;
                    }
                }
                catch (Exception ex)
                {
                    mFileReceiveResult = 3;
                    this.MessageEvent(mWifiService, new MessageEventArgs("Error occurred, please take photo first."));
                }

                return result;
            }
            catch (Exception ex)
            {
            }
            return result;
        }

        /// <summary>
        /// Dispatches one text line by the tag in its first field, testing tags in a fixed order so
        /// the first match wins. Errors such as a missing field or a bad number are swallowed, and
        /// no event is raised for that line. mDataProcessing is true for the whole call and is
        /// cleared in finally on every exit path.
        /// </summary>
        private void processData(string data)
        {
            try
            {
                mDataProcessing = true;

                mDataValues = Regex.Split(data, ":::");
                if (mDataValues == null || mDataValues.Length < 1)
                    return;

                int result;
                string msg = mDataValues[0];
                // Substring matching means any first field containing CAMERASETTINGS is handled
                // here, and the full line is passed on.
                if (msg.StartsWith("CAMERASETTINGS") || msg.Contains("CAMERASETTINGS"))
                {
                    this.DataReceivedEvent(mWifiService,
                        new DataReceivedEventArgs(ReceivedDataType.CamSettings, data, null, 0));
                }
                else if (msg.StartsWith("FOCUSINFO") || 
                        msg.Contains("FOCUSINFO"))
                {
                    // Only field 1 is passed on; a line with no second field throws on the index
                    // and raises nothing.
                    this.DataReceivedEvent(mWifiService,
                        new DataReceivedEventArgs(ReceivedDataType.FocusInfo, mDataValues[1], null, 0));
                }
                else if (msg.StartsWith("EVINFO") || 
                    msg.Contains("EVINFO"))
                {
                    this.DataReceivedEvent(mWifiService,
                        new DataReceivedEventArgs(ReceivedDataType.EvInfo, mDataValues[1], null, 0));
                }
                else if (msg.StartsWith("BATTERYDISK") || 
                    msg.Contains("BATTERYDISK"))
                {
                    this.DataReceivedEvent(mWifiService,
                        new DataReceivedEventArgs(ReceivedDataType.BatteryDisk, data, null, 0));
                }
                else if (msg.StartsWith("PHOTORESULT"))
                {
                    // Falls back to 12 when field 1 is missing or not a number; the full line
                    // still goes out with the PhotoResult event.
                    int iResult = 12;
                    try
                    {
                        iResult = int.Parse(mDataValues[1]);
                    }
                    catch (Exception ex)
                    {
                    }
                    this.DataReceivedEvent(mWifiService, new DataReceivedEventArgs(
                                            ReceivedDataType.PhotoResult,
                                            mDataString, null, iResult));
                }
                else if (msg.StartsWith("FOLDERFILES"))
                {
                    // Reads the binary list from mStream before raising Folders, so handlers
                    // receive the bytes and the stored list together.
                    this.mRemoteFileListData = this.prepareFileListData(mDataString);
                    this.DataReceivedEvent(mWifiService,
                        new DataReceivedEventArgs(ReceivedDataType.Folders, mDataString, this.mRemoteFileListData, this.mRemoteFileListCount));
                }
                else if (msg.StartsWith("FILERENAME") || 
                    msg.StartsWith("FILEDELETE"))
                {
                    // Field 1 is tested for NOFILE, then SUCCESS, then ERROR, and the first match
                    // picks the user message; any other text produces no message.
                    string renameMsg = mDataValues[1];
                    if (renameMsg.Contains("NOFILE"))
                    {
                        this.MessageEvent(mWifiService, new MessageEventArgs("File is not available, please take photo first."));
                    }
                    else if (renameMsg.Contains("SUCCESS"))
                    {
                        this.MessageEvent(mWifiService, new MessageEventArgs("Remote file updated."));
                    }
                    else if (renameMsg.Contains("ERROR"))
                    {
                        this.MessageEvent(mWifiService, new MessageEventArgs("Error occurred to retrieve a file, please try again."));
                    }
                }
                else if (msg.StartsWith("FILEPREVIEWCONTENT"))
                {

                }
                else if (msg.StartsWith("SETTINGSRESULT"))
                {
                    // The result code is field 2. For example, "SETTINGSRESULT:::x:::1" raises
                    // SettingsResult with 1, while a two-field line throws and raises nothing.
                    result = int.Parse(mDataValues[2]);
                    this.DataReceivedEvent(mWifiService,
                        new DataReceivedEventArgs(ReceivedDataType.SettingsResult, mDataString, null, result));
                }
                else if (msg.StartsWith("ZOOMRESULT"))
                {
                    // ZOOMRESULT carries its code in field 1, unlike SETTINGSRESULT and
                    // VIDEORESULT, which use field 2.
                    result = int.Parse(mDataValues[1]);
                    this.DataReceivedEvent(mWifiService, new DataReceivedEventArgs(
                                ReceivedDataType.ZoomResultAE,
                                mDataString, null, result));
                }
                else if (msg.StartsWith("VIDEORESULT"))
                {
                    result = int.Parse(mDataValues[2]);
                    this.DataReceivedEvent(mWifiService, new DataReceivedEventArgs(
                                        ReceivedDataType.VideoResult,
                                        mDataString, null, result));
                }
            }
            catch (Exception ex)
            {
            }
            finally
            { 
                mDataProcessing = false;
            }
        }

        /// <summary>
        /// Decodes the whole 4096-byte line buffer as UTF-8, removes every CRLF pair, drops the NUL
        /// padding after the line, then trims whitespace. It also resplits the result into
        /// mDataValues. For example, a buffer holding "ZOOMRESULT:::1\r\n" followed by zeros yields
        /// "ZOOMRESULT:::1". A decoding failure returns an empty string.
        /// </summary>
        private string getBytesString(byte[] data)
        {
            string str = "";
            try
            {
                str = System.Text.Encoding.UTF8.GetString(data, 0, data.Length);
                str = str.Replace("\r\n", "").TrimEnd('\0').Trim();
                mDataValues = Regex.Split(str, ":::");                
            }
            catch (Exception ex)
            {
            }
            return str;
        }

        /// <summary>
        /// Largest field count prepareFileData accepts in a FILECONTENT header.
        /// </summary>
        const int REMOTE_FILE_MSG_LENGTH = 5;

        /// <summary>
        /// Reallocated to the announced length for every preview frame.
        /// </summary>
        public byte[] mBufferBytesPreview = null;
        /// <summary>
        /// Field array of the current line. It is written in turn by getBytesString,
        /// preparePreviewData and processData as each line moves through them, and read by
        /// prepareFileListData.
        /// </summary>
        public string[] mDataValues;

        /// <summary>
        /// Worker loop that rebuilds CRLF-terminated lines one byte at a time, so a binary payload
        /// that follows a header is left unread for the payload readers. It exits only through an
        /// exception. When ReadByte returns -1 (peer closed) or any read fails, the catch reports
        /// ConnectionLost.
        /// </summary>
        private void Connected(object sender, DoWorkEventArgs e)
        {
            try
            {
                byte[] buffer = new byte[4096];

                // Pre-increment indexing: offset -1 means an empty line, so the first byte of each
                // line lands at index 0.
                int offset = -1;
                while (mSocket.Connected)
                {
                    msg = "";
                    if (mStream.CanRead)
                    {
                        int data;
                        while ((data = mStream.ReadByte()) != -1)
                        {
                            if (!SelectedDevice)
                            {
                                // A line's bytes are dropped; the camera is told once a line to pause.
                                if (data == 10)
                                    Pause();
                                continue;
                            }
                            // Bytes dropped while SelectedDevice is false do not advance the
                            // offset.
                            offset++;

                            // A line longer than the buffer is discarded. The partial line and the
                            // byte that overflowed are dropped, and collection restarts in a fresh
                            // buffer.
                            if (offset > buffer.Length - 1)
                            {
                                offset = 0;
                                buffer = new byte[4096];
                                continue;
                            }
                            //"\r\n":13 10
                            buffer[offset] = (byte)data;

                            // On CR the next byte is read at once; only a directly following LF
                            // ends the line, and otherwise both bytes stay in the buffer.
                            if (data == 13)//"\r"
                            {
                                data = mStream.ReadByte();
                                offset++;
                                buffer[offset] = (byte)data;
                                if (data == 10) //"\n"
                                {
                                    // Offset 1 here means the buffer holds only CR and LF, an
                                    // empty line such as a keepalive, which is skipped without
                                    // dispatch.
                                    if (offset == 1)
                                    {
                                        offset = -1;
                                        buffer = new byte[4096];
                                        continue;
                                    }
                                    mDataString = getBytesString(buffer);

                                    // Preview headers are tested first. A line containing
                                    // DATASTART anywhere, or starting with FILEPREVIEWCONTENT, has
                                    // its binary frame read before the next line.
                                    if (mDataString != "" && (mDataString.StartsWith("DATASTART") || mDataString.Contains("DATASTART") || mDataString.StartsWith("FILEPREVIEWCONTENT")))
                                    {
                                        preparePreviewData(mStream);
                                    }
                                    else if (mDataString != "" && mDataString.StartsWith("FILECONTENT"))
                                    {
                                        mFileData = this.prepareFileData(mDataString);
                                        // Raised after every FILECONTENT line, including failures,
                                        // with the outcome code; handlers check for 1 before using
                                        // the bytes.
                                        this.DataReceivedEvent(mWifiService, new DataReceivedEventArgs(
                                            ReceivedDataType.FileContent,
                                            mDataString, mFileData, mFileReceiveResult));
                                    }
                                    else
                                    {
                                        this.processData(mDataString);
                                    }
                                    // Each dispatched line starts the next one in a fresh buffer,
                                    // so leftover bytes from a longer earlier line cannot leak
                                    // into it.
                                    offset = -1;
                                    buffer = new byte[4096];
                                }
                            }
                        }
                        // ReadByte returned -1, meaning the peer closed the stream, which is
                        // reported as a lost connection.
                        throw new IOException("Connection closed.");
                    }
                    else
                    {
                        // When the stream is not readable, the partial line is dropped and the
                        // loop checks mSocket.Connected again.
                        offset = -1;
                        buffer = new byte[4096];
                    }
                }
            }
            catch (Exception e1)
            {
                Console.WriteLine(e1.ToString());
                receiveDone.Set();
                ConnectionLost();
                return;
            }
        }

        /// <summary>
        /// Asynchronous receive handler that appends each chunk, decoded as UTF-8, to the state's
        /// StringBuilder and posts another BeginReceive. Once a receive returns 0 bytes, the
        /// accumulated text is stored in response, but only if it holds more than one character.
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
                    client.BeginReceive(state.buffer, 0, StateObject.BufferSize, 0,
                                        new AsyncCallback(ReceiveCallback), state);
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
                catch (Exception e1)
                { 
                }
            }
        }

        /// <summary>
        /// Writes the UTF-8 bytes exactly as given, synchronously. Unlike Send, it appends no CRLF
        /// and does not wait on sendDone. Any failure, including a null mStream before a connection
        /// exists, is swallowed.
        /// </summary>
        public void Write(String data)
        {
            try
            {
                // Convert the string data to byte data using UTF-8 encoding.
                byte[] byteData = System.Text.Encoding.UTF8.GetBytes(data);
                if (mStream.CanWrite)
                {
                    mStream.Write(byteData, 0, byteData.Length);
                }
            }
            catch (Exception e)
            {
            }
        }

        /// <summary>
        /// Pause, Refresh and StopPreview each send one fixed numeric command through Send, which
        /// adds the CRLF terminator.
        /// </summary>
        public void Pause()
        {
            this.Send("21");
        }

        public void Refresh()
        {
            this.Send("13");
        }

        public void StopPreview()
        {
            this.Send("16");
        }

        /// <summary>
        /// Blocks until SendCallback runs. A true result means the send finished, whether EndSend
        /// succeeded or threw. False comes only from an exception before the wait, such as a null
        /// mSocket.
        /// </summary>
        public bool Send(String data)
        {
            try
            {
                // The keepalive passes "\r\n" here, which already ends with CRLF, so exactly one
                // empty line goes out.
                if (!data.EndsWith("\r\n"))
                    data += "\r\n";

                // Convert the string data to byte data using UTF-8 encoding.
                byte[] byteData = System.Text.Encoding.UTF8.GetBytes(data);
                                                                            
                // Reset before each send, so the wait below matches this send and not an earlier
                // signal.
                sendDone.Reset();
                mSocket.BeginSend(byteData, 0, byteData.Length, 0, new AsyncCallback(SendCallback), mSocket);

                sendDone.WaitOne();
                return true;
            }
            catch (Exception e)
            {
                sendDone.Set();
                return false;
            }
        }

        /// <summary>
        /// Completes the send on a pool thread and releases Send's wait on both the success and
        /// failure paths, so Send cannot hang on a failed write.
        /// </summary>
        private void SendCallback(IAsyncResult ar)
        {
            try
            {
                // Retrieve the socket from the state object.
                Socket handler = (Socket)ar.AsyncState;

                // Complete sending the data to the remote device.
                int bytesSent = handler.EndSend(ar);

                // Signal that all bytes have been sent.
                sendDone.Set();
            }
            catch (Exception e)
            {
                sendDone.Set();
            }
        }

        /// <summary>
        /// Fills a PreviewData with a frame of the length given in field 1 of msg. When msgData is
        /// longer than four characters, its UTF-8 bytes are placed first. For example, msg
        /// "X:::100" with msgData "abcde" copies 5 bytes and reads the other 95 from stream. A
        /// parse failure or any exception returns false.
        /// </summary>
        private bool GetPreviewData(string msg, string msgData, Stream stream, AppShared.PreviewData previewData)
        {
            bool result = true;
            // C# passes the reference by value, so a container created here for a null argument is
            // filled but is not visible to the caller.
            if (previewData == null)
            {
                previewData = new AppShared.PreviewData();
            }
            previewData.StartDateTime = DateTime.Now;
            previewData.Completed = true;
            byte[] buffer = null;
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
                    return false;
                }
                buffer = new byte[dataLength];
                byte[] firstBytes;
                int offset = 0;
                // If the prefilled bytes exceed the announced length, the copy throws
                // IndexOutOfRange and the method returns false.
                if (msgData.Length > 4)
                {
                    firstBytes = System.Text.Encoding.UTF8.GetBytes(msgData);
                    offset = firstBytes.Length;
                    for (int i = 0; i < offset; i++)
                    {
                        buffer[i] = firstBytes[i];
                    }
                }
                DateTime startOffset = DateTime.Now;
                while (offset < dataLength)
                {
                    int data = stream.Read(buffer, offset, dataLength - offset);

                    // Send `\r\n` to the server every 1 sec.
                    DateTime nowOffset = DateTime.Now;
                    TimeSpan diff = nowOffset.Subtract(startOffset);
                    if (diff.TotalMilliseconds > 1000)
                    {
                        Send("\r\n");
                        startOffset = DateTime.Now;
                    }

                    if (data <= 0)
                        throw new IOException("Connection closed.");
                    offset += data;
                    TimeSpan dataDiff = previewData.StartDateTime.Subtract(previewData.StartDateTime);
                    if (dataDiff.Milliseconds > 3000)
                    {
                        previewData.Completed = false;
                        break;
                    }
                }
                previewData.ImageData = buffer;
            }
            catch (Exception ex)
            {
                result = false;
            }

            return result;
        }

        /// <summary>
        /// Same length parsing and prefill as the overload above, but returns the buffer itself. It
        /// returns null only when the length fails to parse. After a failed read, the buffer
        /// allocated so far comes back partly filled.
        /// </summary>
        private byte[] GetPreviewData(string msg, string msgData, Stream stream)
        {
            byte[] buffer = null;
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
                buffer = new byte[dataLength];
                byte[] firstBytes;
                int offset = 0;
                if (msgData.Length > 4)
                {
                    firstBytes = System.Text.Encoding.UTF8.GetBytes(msgData);
                    offset = firstBytes.Length;
                    for (int i = 0; i < offset; i++)
                    {
                        buffer[i] = firstBytes[i];
                    }
                }
                DateTime startOffset = DateTime.Now;
                while (offset < dataLength)
                {
                    int data = stream.Read(buffer, offset, dataLength - offset);

                    // Send `\r\n` to the server every 1 sec.
                    DateTime nowOffset = DateTime.Now;
                    TimeSpan diff = nowOffset.Subtract(startOffset);
                    if (diff.TotalMilliseconds > 1000)
                    {
                        Send("\r\n");
                        startOffset = DateTime.Now;
                    }

                    if (data <= 0)
                        throw new IOException("Connection closed.");
                    offset += data;
                }
            }
            catch (Exception ex)
            {
            }

            return buffer;
        }


        /// <summary>
        /// Takes the prefilled bytes from field 4 of msg itself and reads the rest from mStream.
        /// For example, "H:::10:::a:::b:::xyz" copies the 3 bytes of "xyz" and reads the remaining
        /// 7 from the stream.
        /// </summary>
        private byte[] GetPreviewData(string msg)
        {
            byte[] buffer = null;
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
                buffer = new byte[dataLength];
                byte[] firstBytes;
                int offset = 0;
                if (msgs.Length > 4 && msgs[4].Length > 0)
                {
                    firstBytes = System.Text.Encoding.UTF8.GetBytes(msgs[4]);
                    offset = firstBytes.Length;
                    for (int i = 0; i < offset; i++)
                    {
                        buffer[i] = firstBytes[i];
                    }
                }
                DateTime startOffset = DateTime.Now;
                while (offset < dataLength)
                {
                    int data = mStream.Read(buffer, offset, dataLength - offset);
                    if (data <= 0)
                        throw new IOException("Connection closed.");

                    // Send `\r\n` to the server every 1 sec.
                    DateTime nowOffset = DateTime.Now;
                    TimeSpan diff = nowOffset.Subtract(startOffset);
                    if (diff.TotalMilliseconds > 1000)
                    {
                        Send("\r\n");
                        startOffset = DateTime.Now;
                    }

                    offset += data;
                }
            }
            catch (Exception ex)
            {
            }

            return buffer;
        }

        /// <summary>
        /// Works like prepareFileData, with the same codes, messages and progress reports. It
        /// splits msg into msgs and parses the length with int.Parse. It rejects headers with more
        /// than four fields, one fewer than REMOTE_FILE_MSG_LENGTH allows, and it also swallows
        /// failures in its outer block, returning the buffer as it stands.
        /// </summary>
        private byte[] PrepareFileData(string msg)
        {
            mFileReceiveResult = 0;
            byte[] result = null;
            try
            {
                dataLength = 0;

                msgs = Regex.Split(msg, ":::");
                if (msg.Contains("NOFILE"))
                {
                    mFileReceiveResult = 2;
                    this.MessageEvent(mWifiService, new MessageEventArgs("File is not available, please take photo first."));
                    return null;
                }
                else if (msg.Contains("FILEERROR"))
                {
                    mFileReceiveResult = 3;
                    this.MessageEvent(mWifiService, new MessageEventArgs("Error occurred to retrieve a file, please try again."));
                    return null;
                }
                else if (msgs.Length > 4)
                {
                    mFileReceiveResult = 3;
                    this.MessageEvent(mWifiService, new MessageEventArgs("Error occurred to retrieve a file, please try again."));
                    return null;
                }
                try
                {
                    try
                    {
                        // A missing field 1 or non-numeric text throws here and is reported as
                        // code 3 before any body byte is read.
                        dataLength = int.Parse(msgs[1]);
                    }
                    catch (Exception ex)
                    {
                        mFileReceiveResult = 3;
                        this.MessageEvent(mWifiService, new MessageEventArgs("Error occurred to retrieve a file, please try again."));
                        return null;
                    }

                    if (mFileReceiveResult == 0)
                    {
                        this.DataReceivedEvent(mWifiService, new DataReceivedEventArgs(28, msg, null, 0));

                        result = new byte[dataLength];
                        int offset = 0;

                        string sizeOffset = "0/0";
                        DateTime startOffset = DateTime.Now;
                        while (offset < dataLength)
                        {
                            int data = mStream.Read(result, offset, dataLength - offset);
                            if (data <= 0)
                                throw new IOException("Connection closed.");
                            offset += data;

                            // Send `\r\n` to the server every 1 sec.
                            DateTime nowOffset = DateTime.Now;
                            TimeSpan diff = nowOffset.Subtract(startOffset);
                            if (diff.TotalMilliseconds > 1000)
                            {
                                Send("\r\n");
                                startOffset = DateTime.Now;
                            }
                            
                            sizeOffset = offset.ToString() + " / " + dataLength.ToString();
                            this.MessageEvent(mWifiService, new MessageEventArgs(sizeOffset));
                        }

                        mFileReceiveResult = 1;
                    }
                }
                catch (Exception ex)
                {
                    mFileReceiveResult = 3;
                    this.MessageEvent(mWifiService, new MessageEventArgs("Error occurred to retrieve a file, please try again."));
                }
            }
            catch (Exception ex)
            {
            }

            return result;
        }

        /// <summary>
        /// Works like prepareFileListData, but takes the length from its own split of msg, so it
        /// does not depend on mDataValues having been set for this line. The tag checks, codes and
        /// messages match; no progress is reported.
        /// </summary>
        private byte[] PrepareFileListData(string msg)
        {
            mFileReceiveResult = 0;
            byte[] result = null;
            try
            {
                dataLength = 0;

                msgs = Regex.Split(msg, ":::");
                if (msg.Contains("NOFILES"))
                {
                    mFileReceiveResult = 2;
                    this.MessageEvent(mWifiService, new MessageEventArgs("Folder (File) is not available, please take photo first."));
                    return null;
                }
                else if (msg.Contains("NOFOLDER"))
                {
                    mFileReceiveResult = 2;
                    this.MessageEvent(mWifiService, new MessageEventArgs("Folder (File) is not available, please take photo first."));
                    return null;
                }
                else if (msg.Contains("FOLDERERROR"))
                {
                    mFileReceiveResult = 3;
                    this.MessageEvent(mWifiService, new MessageEventArgs("Error occurred, please take photo first."));
                    return null;
                }
                else if (msgs.Length < 2)
                {
                    mFileReceiveResult = 3;
                    this.MessageEvent(mWifiService, new MessageEventArgs("Error occurred to retrieve a file, please try again."));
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
                        this.MessageEvent(mWifiService, new MessageEventArgs("Error occurred, please take photo first."));
                        return null;
                    }

                    if (mFileReceiveResult == 0)
                    {
                        result = new byte[dataLength];
                        int offset = 0;
                        while (offset < dataLength)
                        {
                            int data = mStream.Read(result, offset, dataLength - offset);
                            if (data <= 0)
                                throw new IOException("Connection closed.");
                            offset += data;
                        }

                        mFileReceiveResult = 1;
                    }
                }
                catch (Exception ex)
                {
                    mFileReceiveResult = 3;
                    this.MessageEvent(mWifiService, new MessageEventArgs("Error occurred, please take photo first."));
                }
            }
            catch (Exception ex)
            {
            }

            return result;
        }
    }
}
