/*
 * Client facade that picks a TCP or WebSocket connection manager from the URL scheme and moves
 * messages and events between the caller and that manager. Send queues messages only while the
 * connection is established and signals klpSendEvent; SafelyGetMessage waits on that signal and
 * dequeues them. PushEvent blocks while the bounded event queue is full until PopEvent signals
 * klpPopEvent. It then passes each event to the pause callback if one is set, or queues it. The
 * last login request is kept so Auth can resend it, and byte counters sit behind their own lock.
 */
using System;
using System.Net.Sockets;
using System.Collections.Generic;
using System.Threading;

namespace ELTATEC
{
    public class KLPClient : IKLPClient
    {
        /// <summary>
        /// Upper bound, in milliseconds, for how long Pause waits for the send queue to drain.
        /// </summary>
        const int PAUSE_SEND_WAIT_LIMIT = 1000; // ms

        SocketConditionManager socketConditionManager;
        IConnectionManager connectionManager;

        // for statistics
        int sentPacketSize = 0;
        /// <summary>
        /// Together with sentPacketSize, running byte totals for the statistics methods, guarded by
        /// statisticsLock and cleared only by the Reset methods.
        /// </summary>
        int recvPacketSize = 0;
        /// <summary>
        /// Set to 0 by Initialize and pre-incremented by GetNextSequence, so the first sequence
        /// handed out is 1.
        /// </summary>
        int sequence = 0;
        /// <summary>
        /// Guarded by sendQueueLock; filled by Send and drained by SafelyGetMessage.
        /// </summary>
        Queue<IMessage> sendQueue = new Queue<IMessage>();

        /// <summary>
        /// Set by every PopEvent call, releasing a PushEvent that is waiting for room in a full
        /// event queue.
        /// </summary>
        AutoResetEvent klpPopEvent = new AutoResetEvent(false);
        /// <summary>
        /// Set by Send after each enqueue so SafelyGetMessage wakes before its 10 ms wait runs out.
        /// </summary>
        AutoResetEvent klpSendEvent = new AutoResetEvent(false);

        // for reconnectiong
        ReqLogin userInfo = null;

        // Semaphore
        object threadLock = new object();
        object addressLock = new object();

        object stateLock = new object();
        object closingStateLock = new object();

        object sendQueueLock = new object();
        /// <summary>
        /// Guards both eventQueue and eventCallback, so PushEvent chooses between callback and
        /// queue against one consistent state.
        /// </summary>
        object eventQueueLock = new object();
        object disconnectLock = new object();

        object statisticsLock = new object();

        object optionalDictLock = new object();

        KLPEventQueue eventQueue;
        Logger logger;
        KLPEventCallback eventCallback;

        #region For optional parameters
        float connectionTimeOutSeconds = 5.0f;
        ThreadPriority threadPriority = ThreadPriority.Highest;

        public float ConfigConnectionTimeOutSeconds
        {
            get
            {
                return connectionTimeOutSeconds;
            }

            set
            {
                connectionTimeOutSeconds = value;
            }
        }

        /// <summary>
        /// Capacity of the event queue, KLPQueueSize at construction; read and written under
        /// eventQueueLock like every other event queue access here.
        /// </summary>
        public int ConfigReceiveQueueSize
        {
            get
            {
                lock (eventQueueLock)
                {
                    return eventQueue.MaxKlpCount;
                }
            }
            set
            {
                lock (eventQueueLock)
                {
                    eventQueue.MaxKlpCount = value;
                }
            }
        }
        #endregion

        #region For sub system
        public Logger Logger
        {
            get
            {
                return logger;
            }
        }
        public SocketConditionManager SocketConditionManager
        {
            get
            {
                return socketConditionManager;
            }
        }
        /// <summary>
        /// A snapshot only: the queue can change as soon as the lock is released.
        /// </summary>
        bool SafeIsSendQueueEmpty
        {
            get
            {
                lock (sendQueueLock)
                {
                    return sendQueue.Count == 0;
                }
            }
        }
        KLPEventCallback SafeEventCallback
        {
            get
            {
                lock (eventQueueLock)
                {
                    return eventCallback;
                }
            }
            set
            {
                lock (eventQueueLock)
                {
                    eventCallback = value;
                }
            }
        }
        #endregion

        /// <summary>
        /// Private, so instances come only from CreateClient. The logger is built as a
        /// CompositeLogger holding a console logger because RegisterLogger and UnRegisterLogger
        /// cast Logger back to CompositeLogger.
        /// </summary>
        KLPClient()
        {
            Initialize();
            socketConditionManager = new SocketConditionManager(this);

            CompositeLogger compositeLogger = new CompositeLogger();
            compositeLogger.AddLogger(new ConsoleLogger());
            logger = compositeLogger;

            eventQueue = new KLPEventQueue(KLPAttributes.KLPQueueSize);
        }
        /// <summary>
        /// On finalization, closes non-gracefully, and only if Connect ever created a connection
        /// manager.
        /// </summary>
        ~KLPClient()
        {
            if (connectionManager != null)
                connectionManager.TryClose(false);
        }
        void Initialize()
        {
            sequence = 0;
        }

        /// <summary>
        /// Divides by 1024 while the value is strictly above 1024, keeping only the remainder of
        /// the last division as the fraction. Example: 1536 gives divider 1 and rest 512, so "1.5
        /// KB"; exactly 1024 stays "1024 bytes". 3670016 becomes 3584 with rest 0, then 3 with rest
        /// 512, so "3.5 MB". Zero or negative sizes skip the loop and print in bytes.
        /// </summary>
        string FormattingDataSizeWithUnit(int dataSize)
        {
            int KB = 1024;
            int divider = dataSize;
            int rest = 0;
            int unit = 0;
            while (divider > KB)
            {
                unit++;
                rest = divider % KB;
                divider /= KB;
            }

            float packetSize = (float)divider + (float)rest / (float)KB;
            string strUnit = "";
            switch (unit)
            {
                case 0:
                    strUnit = "bytes";
                    break;
                case 1:
                    strUnit = "KB";
                    break;
                case 2:
                    strUnit = "MB";
                    break;
                case 3:
                    strUnit = "GB";
                    break;
                default:
                    return "Packet size is over TB";
            }

            return packetSize.ToString() + " " + strUnit;
        }

        /// <summary>
        /// Only keys present in the dictionary are applied; for ShowLogs the key's presence is
        /// enough and its value is ignored.
        /// </summary>
        void HandleOptions(Dictionary<KLPLibraryOptionKeys, double> options)
        {
            if (options.ContainsKey(KLPLibraryOptionKeys.KeepAliveTimeOut))
            {
                socketConditionManager.SetKeepAliveTimeOutSeconds(options[KLPLibraryOptionKeys.KeepAliveTimeOut]);
            }

            if (options.ContainsKey(KLPLibraryOptionKeys.ShowLogs))
            {
                SetLogger("PRINT");
            }
        }
        
        /// <summary>
        /// True only when the URL parses as a URI whose scheme matches case-insensitively and which
        /// has a non-empty host and a positive port. A parse failure is logged as a warning and
        /// counts as no match.
        /// </summary>
        bool IsProtocol(string url, string protocolScheme)
        {
            if (!String.IsNullOrEmpty(url))
            {
                try
                {
                    Uri uri = new Uri(url);
                    if (uri.Scheme.Equals(protocolScheme, StringComparison.OrdinalIgnoreCase)
                        && uri.Host.Length > 0
                        && uri.Port > 0)
                        return true;
                }
                catch (Exception)
                {
                    Logger.Warning("error occured when parsing url : " + url);
                }
            }
            return false;
        }
        /// <summary>
        /// Every URL must match, and an empty array returns true, which is why Connect(string[])
        /// rejects empty input before calling this.
        /// </summary>
        bool IsProtocol(string[] urls, string protocolScheme)
        {
            foreach (string url in urls)
            {
                if (!IsProtocol(url, protocolScheme))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Once the level is Print, this method leaves it unchanged.
        /// </summary>
        public void SetLogger(string logLevel)
        {
            if(logger.LogLevel != LogLevel.Print)
                logger.LogLevel = LoggerUtil.ParseLogLevel(logLevel);
        }
        public bool RegisterLogger(Logger logger)
        {
            if (logger == null)
            {
                Logger.Warning("logger argument cannot be null");
                return false;
            }
            CompositeLogger compositeLogger = Logger as CompositeLogger;
            compositeLogger.AddLogger(logger);
            return true;
        }
        public bool UnRegisterLogger(Logger logger)
        {
            if (logger == null)
            {
                Logger.Warning("logger argument cannot be null");
                return false;
            }
            CompositeLogger compositeLogger = Logger as CompositeLogger;
            compositeLogger.RemoveLogger(logger);
            return true;
        }

        public void AddSentPacketSize(int size)
        {
            lock (statisticsLock)
            {
                sentPacketSize += size;
            }
        }
        
        public void AddRecvPacketSize(int size)
        {
            lock (statisticsLock)
            {
                recvPacketSize += size;
            }
        }
        /// <summary>
        /// Resends the stored login through Send(IRequest), so nothing happens before any login was
        /// sent, and nothing is queued unless the connection is established.
        /// </summary>
        public void Auth()
        {
            if (userInfo != null)
                Send(userInfo as IRequest);
        }
        public bool Send(IMessage message)
        {
            if (message == null)
            {
                return false;
            }
            if (socketConditionManager.IsEstablished()) // New Message can't insert while trying to reconnect
            {
                lock (sendQueueLock)
                {
                    sendQueue.Enqueue(message);
                }
                klpSendEvent.Set();
                return true;
            }

            // A message sent while not established is dropped rather than queued, and the caller
            // gets false.
            return false;
        }
        public void PushEvent(KLPEvent klpEvent)
        {
            // Blocks first while the event queue is full. With a callback set (see Pause with a
            // callback), the event goes straight to it while eventQueueLock is held and never
            // enters the queue.
            if (IsEventAvailable())
            {
                lock (eventQueueLock)
                {
                    Logger.Trace(klpEvent.EventType.ToString() + " pushed");

                    if (eventCallback != null)
                    {
                        Logger.Trace(klpEvent.EventType.ToString() + " callbacked");
                        eventCallback(klpEvent);
                    }
                    else
                        eventQueue.Enqueue(klpEvent);
                }
            }
        }
        
        /// <summary>
        /// Reuses the scheme of the current connection manager, so it needs an earlier Connect that
        /// created one.
        /// </summary>
        public void Reconnect(string ip, int port)
        {
            Logger.Debug("Reconnecting... IP : " + ip + " Port : " + port);        
            string url = KLPClient.ConvertIpToUrl(ip, port, connectionManager.CurrentScheme());
            connectionManager.TryReconnect(url);
        }
        public IMessage SafelyGetMessage()
        {
            while (true)
            {
                klpSendEvent.WaitOne(10); // time is out for pull while

                // The checks run in this order so an idle or closing state ends the wait at once.
                // A graceful close returns null only once the queue is empty, so messages already
                // queued are still handed out.
                if (socketConditionManager.IsIdle())
                {
                    Logger.Debug("Socket is not connected to server");
                    return null;
                }
                if (socketConditionManager.IsClosing())
                    return null;
                if (!SafeIsSendQueueEmpty)
                    break;
                if (socketConditionManager.IsClosingGraceful())
                    return null;
            }

            lock (sendQueueLock)
            {
                return sendQueue.Dequeue();
            }
        }
        /// <summary>
        /// Reads IsFull under the lock but waits outside it, so PopEvent can take the lock and set
        /// klpPopEvent. With room in the queue it returns true without waiting.
        /// </summary>
        public bool IsEventAvailable()
        {
            bool isFull = false;
            lock (eventQueueLock)
            {
                isFull = eventQueue.IsFull;
            }

            if (isFull)
                return klpPopEvent.WaitOne();

            return true;
        }

        public int GetNextSequence()
        {
            return ++sequence;
        }
        
        /// <summary>
        /// Takes host and port from the parsed URI; a URL that does not parse throws to the caller.
        /// </summary>
        public static void ConvertUrlToIp(string url, out string ip, out int port)
        {
            try
            {
                Uri uri = new Uri(url);
                ip = uri.Host;
                port = uri.Port;
            }
            catch (Exception e)
            {
                throw e;
            }
        }
        public static string ConvertIpToUrl(string ip, int port, string protocolScheme)
        {
            return string.Format("{0}://{1}:{2}", protocolScheme, ip, port);
        }
        public static string[] ConvertIpsToUrls(string[] ips, int port, string protocolScheme)
        {
            string[] urls = new string[ips.Length];
            for (int i = 0; i < ips.Length; ++i)
            {
                urls[i] = KLPClient.ConvertIpToUrl(ips[i], port, protocolScheme);
            }
            return urls;
        }
        public static IKLPClient CreateClient()
        {
            return new KLPClient();
        }

        /// <summary>
        /// Both ip-based overloads always build TCP URLs; a WebSocket connection needs the url
        /// overloads.
        /// </summary>
        public bool Connect(string ip, int port)
        {
            return Connect(ConvertIpToUrl(ip, port, TcpSocketConnectionManager.Scheme()));
        }
        public bool Connect(string[] ipList, int port)
        {
            return Connect(ConvertIpsToUrls(ipList, port, TcpSocketConnectionManager.Scheme()));
        }
        /// <summary>
        /// Allowed only from the idle state. TCP is tested before WebSocket, the chosen manager
        /// replaces any earlier one, and the result is whatever its TryConnect returns.
        /// </summary>
        public bool Connect(string url)
        {
            if (!socketConditionManager.IsIdle())
            {
                Logger.Error("Can't try to connect. Client is not Idle state");
                return false;
            }

            if (IsProtocol(url, TcpSocketConnectionManager.Scheme()))
            {
                connectionManager = new TcpSocketConnectionManager(socketConditionManager, this);
                return connectionManager.TryConnect(url);
            }
            else if (IsProtocol(url, WebSocketConnectionManager.Scheme()))
            {
                connectionManager = new WebSocketConnectionManager(socketConditionManager, this);
                return connectionManager.TryConnect(url);
            }
            logger.Error("url is invalid");
            return false;
        }
        /// <summary>
        /// All URLs must share one scheme: a list mixing TCP and WebSocket URLs fails both checks
        /// and returns false.
        /// </summary>
        public bool Connect(string[] urls)
        {
            if (urls.Length == 0)
            {
                logger.Error("url is empty");
                return false;
            }
            if (!socketConditionManager.IsIdle())
            {
                Logger.Error("Can't try to connect. Client is not Idle state");
                return false;
            }

            if (IsProtocol(urls, TcpSocketConnectionManager.Scheme()))
            {
                connectionManager = new TcpSocketConnectionManager(socketConditionManager, this);
                return connectionManager.TryConnect(urls);
            }
            else if (IsProtocol(urls, WebSocketConnectionManager.Scheme()))
            {
                connectionManager = new WebSocketConnectionManager(socketConditionManager, this);
                return connectionManager.TryConnect(urls);
            }
            logger.Error("urls is invalid");
            return false;
        }
        /// <summary>
        /// The login is stored before sending, so it is kept even when Send fails because the
        /// connection is not established. Unlike Send(IMessage), a null request throws here on
        /// MessageType.
        /// </summary>
        public bool Send(IRequest request)
        {
            if (request.MessageType == ReqMessageType.ReqLogin)
            {
                logger.Trace("Store user login info for reconnecting");
                userInfo = request as ReqLogin;
            }
            return Send(request as IMessage);
        }
        public IKLPEvent PopEvent()
        {
            IKLPEvent klpEvent;

            lock (eventQueueLock)
            {
                klpEvent = eventQueue.Dequeue();
                if (klpEvent != null)
                {
                    if (klpEvent.EventType == KLPEventType.RecvMessage && klpEvent.Message != null)
                    {
                        logger.Trace("poped Event :" + klpEvent.Message.MessageType);
                    }
                    else
                        logger.Trace("poped Event :" + klpEvent.EventType);
                }
            }

            // Set on every call, even when nothing was dequeued, releasing a PushEvent blocked on
            // a full queue.
            klpPopEvent.Set();

            if (klpEvent == null)
                return null;

            return klpEvent;
        }
        /// <summary>
        /// Does nothing when Connect never created a connection manager.
        /// </summary>
        public void Close(bool graceful)
        {
            Logger.Info("Client requested close");
            
            if (connectionManager != null)
                connectionManager.TryClose(graceful);
        }
        /// <summary>
        /// Sets the sleep time and sends the pause notice. It then polls every 300 ms until the
        /// send queue is empty or PAUSE_SEND_WAIT_LIMIT ms have passed, so the call can block for
        /// about a second.
        /// </summary>
        public void Pause(double pingAliveSeconds)
        {
            Logger.Info("Pause with : " + pingAliveSeconds);
            socketConditionManager.SetSleepTime(pingAliveSeconds);
            PauseResumeSender.SendPause(pingAliveSeconds, this);

            DateTime startTime = DateTime.Now;
            while (!Utils.IsExpiredMilliSecondsFromNow(startTime, PAUSE_SEND_WAIT_LIMIT))
            {
                if (SafeIsSendQueueEmpty)
                    break;
                Thread.Sleep(300);
            }
        }
        /// <summary>
        /// The callback is installed before pausing, so events pushed while paused go to it instead
        /// of the queue.
        /// </summary>
        public void Pause(double pingAliveSeconds, KLPEventCallback callback)
        {
            this.SafeEventCallback = callback;
            Pause(pingAliveSeconds);
        }
        /// <summary>
        /// Clears the callback last, after waking up and sending resume, so later events go back
        /// into the queue for PopEvent.
        /// </summary>
        public void Resume()
        {
            socketConditionManager.WakeUp();
            PauseResumeSender.SendResume(this);
            SafeEventCallback = null;
        }

        /// <summary>
        /// Formats under statisticsLock so the total cannot change while it is read.
        /// </summary>
        public string SentPacketSize()
        {
            lock (statisticsLock)
            {
                return FormattingDataSizeWithUnit(sentPacketSize);
            }
        }
        public void ResetSentPacketSize()
        {
            lock(statisticsLock)
            {
                sentPacketSize = 0;
            }
        }
        public string RecvPacketSize()
        {
            lock (statisticsLock)
            {
                return FormattingDataSizeWithUnit(recvPacketSize);
            }
        }
        public void ResetRecvPacketSize()
        {
            lock (statisticsLock)
            {
                recvPacketSize = 0;
            }
        }
        /// <summary>
        /// Always returns true; keys HandleOptions does not know are ignored.
        /// </summary>
        public bool SetOptions(Dictionary<KLPLibraryOptionKeys, double> options)
        {
            HandleOptions(options);
            return true;
        }
    }
}
