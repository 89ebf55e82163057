/*
 * Keeps one client link alive on background threads, with the wire handled by a subclass through
 * Open, Write, Read and CloseLink. TryConnect and TryReconnect start a connect thread, and a
 * successful connect starts the sender, receiver and keep-alive threads for that link. Every
 * thread keeps the generation it was started with and compares it with the current one after each
 * blocking step. EndLink is the only place that closes a link, returns the state to Idle and moves
 * the generation on. Because of that, the first thread to end a given link is the only one that
 * may report it, and every other thread of that link goes quiet.
 */
using System;
using System.IO;
using System.Net.Sockets;
using System.Threading;

namespace ELTATEC
{
    /// <summary>
    /// The threads shared by both transports. A connect thread tries the urls in order; on success
    /// a receiver (link -> Deserialize -> private handling or PushEvent), a sender
    /// (SafelyGetMessage -> Serialize -> link) and a keep-alive thread (pings, dead-link check) run
    /// until the link ends. Every link has a generation number: threads of a link that was closed
    /// or replaced by a reconnect stop without an event.
    /// </summary>
    public abstract class ConnectionManager : IConnectionManager
    {
        /// <summary>
        /// The keep-alive thread sleeps this long between checks, so an expired keep-alive or a due
        /// ping is noticed up to about 100 ms late.
        /// </summary>
        const int KEEP_ALIVE_POLL = 100; // ms
        /// <summary>
        /// A reconnect waits at most this long for the previous sender thread to finish; if that
        /// thread has not returned by then, the reconnect goes ahead anyway.
        /// </summary>
        const int SENDER_STOP_WAIT = 1000; // ms

        protected SocketConditionManager socketConditionManager;
        protected KLPClient client;

        /// <summary>
        /// linkLock guards link and the state change that goes with each generation bump;
        /// generation is volatile so the loops can compare it without taking the lock.
        /// </summary>
        object linkLock = new object();
        object link;
        volatile int generation;
        Thread senderThread;

        protected ConnectionManager(SocketConditionManager socketConditionManager, KLPClient client)
        {
            this.socketConditionManager = socketConditionManager;
            this.client = client;
        }

        #region Transport
        /// <summary>
        /// Opens a link or throws.
        /// </summary>
        protected abstract object Open(string url, string host, int port, int timeOutMilliSeconds);
        /// <summary>
        /// Writes one datagram's wire bytes.
        /// </summary>
        protected abstract void Write(object link, byte[] bytes);
        /// <summary>
        /// Reads one datagram's wire bytes; null when the peer closed the link.
        /// </summary>
        protected abstract byte[] Read(object link);
        protected abstract void CloseLink(object link);
        public abstract string CurrentScheme();
        #endregion

        public bool TryConnect(string url)
        {
            return TryConnect(new string[] { url });
        }

        public bool TryConnect(string[] urls)
        {
            int linkGeneration;
            // The idle check and the switch to Connecting happen under one lock, so of two
            // concurrent calls only one starts a connect; the other gets false.
            lock (linkLock)
            {
                if (!socketConditionManager.IsIdle())
                    return false;
                socketConditionManager.SetState(SocketConditionManager.State.Connecting);
                // A new generation for this attempt, for example 4 becomes 5, so any thread still
                // holding 4 stops at its next check.
                linkGeneration = ++generation;
            }
            StartThread(delegate { ConnectLoop(urls, linkGeneration, false); }, "KLP connect");
            // True only means the attempt started; the outcome comes later as a Connected or
            // ErrorConnect event.
            return true;
        }

        /// <summary>
        /// Called from the receiver on a redirect: the old link is dropped without an event, and
        /// once the new one is up the stored login is sent again (KLPClient.Auth).
        /// </summary>
        public bool TryReconnect(string url)
        {
            // Closing is set first, so an old thread whose link fails during the switch sees
            // closing in EndLink and pushes no error event.
            socketConditionManager.SetState(SocketConditionManager.State.Closing);
            // StopSender never joins the calling thread, so this is harmless when the sender
            // itself triggers the reconnect.
            StopSender();

            int linkGeneration;
            object oldLink;
            lock (linkLock)
            {
                // Clearing link and bumping generation together makes every thread of the old link
                // fail its generation check from here on.
                oldLink = link;
                link = null;
                linkGeneration = ++generation;
                socketConditionManager.SetState(SocketConditionManager.State.Connecting);
            }
            // The old link is closed outside the lock; whatever its threads then see from Read or
            // Write, their stale generation makes LinkLost return without an event.
            if (oldLink != null)
                CloseLink(oldLink);

            StartThread(delegate { ConnectLoop(new string[] { url }, linkGeneration, true); }, "KLP reconnect");
            return true;
        }

        /// <summary>
        /// A graceful close lets the sender drain the send queue first. Neither gives an event.
        /// </summary>
        public void TryClose(bool graceful)
        {
            // A graceful close only changes the state here; the sender ends the link once the
            // queue is drained. If no link is established yet, it falls through to an immediate
            // close.
            if (graceful && socketConditionManager.IsEstablished())
            {
                socketConditionManager.SetState(SocketConditionManager.State.ClosingGraceful);
                return;
            }

            int linkGeneration;
            lock (linkLock)
            {
                if (socketConditionManager.IsIdle())
                    return;
                socketConditionManager.SetState(SocketConditionManager.State.Closing);
                // The generation is only read here; Shutdown and then EndLink bump it, which stops
                // every thread of the current link.
                linkGeneration = generation;
            }
            Shutdown(linkGeneration);
        }

        #region Threads
        void StartThread(ThreadStart start, string name)
        {
            // Background threads, so a blocked link thread does not keep the process alive.
            Thread thread = new Thread(start);
            thread.Name = name;
            thread.IsBackground = true;
            thread.Start();
        }

        void StopSender()
        {
            Thread thread = senderThread;
            // Joining only another thread, so a sender that triggers a reconnect does not wait on
            // itself.
            if (thread != null && thread != Thread.CurrentThread)
                thread.Join(SENDER_STOP_WAIT);
        }

        void ConnectLoop(string[] urls, int linkGeneration, bool reconnect)
        {
            Exception lastError = null;
            // The configured seconds become milliseconds; for example 2.5 gives 2500.
            int timeOut = (int)(client.ConfigConnectionTimeOutSeconds * 1000);

            foreach (string url in urls)
            {
                string host;
                int port;
                object newLink;
                try
                {
                    // A url that cannot be parsed is treated like a failed connect: it is logged
                    // and the next url is tried.
                    KLPClient.ConvertUrlToIp(url, out host, out port);
                    client.Logger.Debug("Connecting to " + url);
                    newLink = Open(url, host, port, timeOut);
                }
                catch (Exception e)
                {
                    client.Logger.Warning("Connect failed " + url + " : " + e.Message);
                    lastError = e;
                    continue;
                }

                lock (linkLock)
                {
                    // The attempt was cancelled or replaced while Open was blocking, so the fresh
                    // link is closed and nothing is reported.
                    if (linkGeneration != generation)
                    {
                        CloseLink(newLink);
                        return;
                    }
                    link = newLink;
                    socketConditionManager.SetState(SocketConditionManager.State.Established);
                }
                client.Logger.Info("Connected to " + url);

                // On a reconnect the game gets no Connected event; the stored login is sent
                // instead, so the switch of gateways stays invisible to it.
                if (reconnect)
                {
                    client.Auth();
                }
                else
                {
                    KLPEvent connected = new KLPEvent();
                    connected.SetConnectedEvent(host, port);
                    client.PushEvent(connected);
                }

                Thread sender = new Thread(delegate () { SendLoop(newLink, linkGeneration); });
                sender.Name = "KLP sender";
                sender.IsBackground = true;
                // senderThread is set before the thread starts, so a StopSender that runs right
                // after this already finds it.
                senderThread = sender;
                sender.Start();
                StartThread(delegate { ReceiveLoop(newLink, linkGeneration); }, "KLP receiver");
                StartThread(delegate { KeepAliveLoop(linkGeneration); }, "KLP keep-alive");
                return;
            }

            bool closing;
            // Every url failed. The error is only reported if this attempt is still current.
            // lastError is null only when urls was empty, which is reported as HostNotFound.
            if (!EndLink(linkGeneration, out closing))
                return;
            KLPEvent error = new KLPEvent();
            error.SetErrorConnectEvent(lastError ?? new SocketException((int)SocketError.HostNotFound));
            client.PushEvent(error);
        }

        void SendLoop(object sendLink, int linkGeneration)
        {
            while (true)
            {
                // Any null ends the sender, but only in the ClosingGraceful state does it also end
                // the link.
                IMessage message = client.SafelyGetMessage();
                if (message == null)
                {
                    // SafelyGetMessage gives null on a graceful close only once the queue is empty.
                    if (socketConditionManager.IsClosingGraceful())
                        Shutdown(linkGeneration);
                    return;
                }
                // A message taken from the queue after its link went stale is dropped, not sent.
                if (linkGeneration != generation)
                    return;

                byte[] bytes = null;
                try
                {
                    Datagram datagram = MessageSerializer.Serialize(message);
                    if (datagram != null)
                        bytes = KLPFraming.Encode(datagram);
                }
                catch (Exception e)
                {
                    client.Logger.Error("Serialize failed : " + e.Message);
                }
                // A message that fails to serialize, or encodes to nothing, is skipped alone; the
                // link stays up.
                if (bytes == null)
                {
                    client.Logger.Warning("Message is not sendable : " + message.GetType().Name);
                    continue;
                }
                if (bytes.Length > KLPAttributes.MaxMessageSize)
                {
                    client.Logger.Error("Message is over the max size : " + bytes.Length);
                    continue;
                }

                try
                {
                    Write(sendLink, bytes);
                    // Traffic is counted with the framing length prefix, so a 120-byte frame
                    // counts as 120 plus LengthSize.
                    client.AddSentPacketSize(bytes.Length + KLPFraming.LengthSize);
                    client.Logger.Trace("Sent " + message.GetType().Name);
                }
                catch (Exception e)
                {
                    // A write failure ends the link and, unless the client was closing, becomes an
                    // ErrorSend event.
                    LinkLost(linkGeneration, e, true);
                    return;
                }
            }
        }

        void ReceiveLoop(object receiveLink, int linkGeneration)
        {
            while (true)
            {
                byte[] bytes;
                try
                {
                    bytes = Read(receiveLink);
                }
                catch (Exception e)
                {
                    LinkLost(linkGeneration, e, false);
                    return;
                }
                if (bytes == null)
                {
                    // The peer closed the link: with no exception, the ErrorRecv event carries
                    // ConnectionReset.
                    LinkLost(linkGeneration, null, false);
                    return;
                }
                if (linkGeneration != generation)
                    return;

                // Traffic is reported before decoding, so a frame that is later dropped still
                // counts.
                socketConditionManager.Received();
                client.AddRecvPacketSize(bytes.Length + KLPFraming.LengthSize);

                IMessage message = null;
                try
                {
                    Datagram datagram = KLPFraming.Decode(bytes);
                    if (datagram != null)
                        message = MessageSerializer.Deserialize(datagram);
                }
                catch (Exception e)
                {
                    client.Logger.Error("Deserialize failed : " + e.Message);
                }
                if (message == null)
                {
                    client.Logger.Warning("Unknown message dropped");
                    continue;
                }

                // Private messages never reach the game; a decoded message that is neither private
                // nor an IAnswer is dropped silently.
                if (AnswerMessageConverter.IsPrivateMessage(message))
                {
                    HandlePrivateMessage(message);
                }
                else if (message is IAnswer)
                {
                    KLPEvent klpEvent = new KLPEvent();
                    klpEvent.SetMessage(message as IAnswer);
                    client.PushEvent(klpEvent);
                }
            }
        }

        void KeepAliveLoop(int linkGeneration)
        {
            while (linkGeneration == generation)
            {
                Thread.Sleep(KEEP_ALIVE_POLL);
                // Checked again after the sleep, so a thread whose link ended while it slept sends
                // no ping.
                if (linkGeneration != generation)
                    return;

                if (socketConditionManager.IsKeepAliveExpired())
                {
                    client.Logger.Warning("Keep alive time out");
                    // A keep-alive timeout is reported as ErrorRecv carrying TimedOut.
                    LinkLost(linkGeneration, new SocketException((int)SocketError.TimedOut), false);
                    return;
                }
                if (socketConditionManager.IsPingTime())
                {
                    Ping ping = new Ping();
                    ping.Key = client.GetNextSequence();
                    // Unix milliseconds; the peer's Pong echoes this value and the key.
                    ping.TimeStamp = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
                    client.Send(ping);
                }
            }
        }

        /// <summary>
        /// Gateway messages the library answers itself.
        /// </summary>
        void HandlePrivateMessage(IMessage message)
        {
            if (message is Ping)
            {
                Ping ping = message as Ping;
                Pong pong = new Pong();
                pong.Key = ping.Key;
                pong.TimeStamp = ping.TimeStamp;
                // The reply copies key and timestamp unchanged, so the sender of the Ping can
                // match it.
                client.Send(pong);
            }
            else if (message is Pong)
            {
                client.Logger.Trace("Pong " + (int)(message as Pong).Key);
            }
            else if (message is ClientLogLevel)
            {
                client.SetLogger((message as ClientLogLevel).logLevelString);
            }
            else if (message is AnsLogin)
            {
                // IncorrectServer: this gateway sends the user to another one.
                AnsLogin ansLogin = message as AnsLogin;
                // This runs on the receiver thread; once the reconnect bumps the generation, this
                // loop stops at its next check.
                client.Reconnect(ansLogin.ip, ansLogin.port);
            }
            else
            {
                client.Logger.Debug("Private message ignored : " + message.GetType().Name);
            }
        }
        #endregion

        /// <summary>
        /// Ends the link of this generation without an event.
        /// </summary>
        void Shutdown(int linkGeneration)
        {
            bool closing;
            // The closing flag is ignored because a shutdown never reports anything.
            EndLink(linkGeneration, out closing);
        }

        /// <summary>
        /// The link of this generation failed or the peer closed it. Unless the client was closing
        /// it anyway, this gives ErrorRecv (also when the peer closed) or ErrorSend: a connected
        /// link's loss goes to the close handler, never as the failed connect's Disconnect.
        /// </summary>
        void LinkLost(int linkGeneration, Exception exception, bool sending)
        {
            bool closing;
            // A stale generation means another thread already ended this link; closing means the
            // client asked for it. Neither case gets an event.
            if (!EndLink(linkGeneration, out closing) || closing)
                return;

            client.Logger.Info("Connection lost" + (exception == null ? "" : " : " + exception.Message));
            KLPEvent klpEvent = new KLPEvent();
            if (sending)
                klpEvent.SetErrorSendEvent(ToSocketException(exception));
            else
                klpEvent.SetErrorReceiveEvent(ToSocketException(exception));
            client.PushEvent(klpEvent);
        }

        /// <summary>
        /// Back to Idle and the link closed, when linkGeneration is still the current one (false
        /// otherwise). closing tells whether the client was closing it.
        /// </summary>
        bool EndLink(int linkGeneration, out bool closing)
        {
            object oldLink;
            lock (linkLock)
            {
                // closing is read under the same lock as the generation check, so it matches the
                // state of the link being ended.
                closing = socketConditionManager.IsClosing() || socketConditionManager.IsClosingGraceful();
                if (linkGeneration != generation)
                    return false;
                oldLink = link;
                link = null;
                // The bump lets only the first caller for a generation succeed: if the receiver
                // and keep-alive both fail on link 5, only the first gets true and pushes an
                // event.
                generation++;
                socketConditionManager.SetState(SocketConditionManager.State.Idle);
            }
            // Closing happens outside the lock, so a slow transport close does not block other
            // callers of linkLock.
            if (oldLink != null)
                CloseLink(oldLink);
            return true;
        }

        /// <summary>
        /// KLPEvent takes socket errors only; others are reported as a reset connection.
        /// </summary>
        static SocketException ToSocketException(Exception exception)
        {
            // The InnerException chain is searched, so an IOException wrapping a SocketException
            // yields the inner one; a null exception or a chain with no SocketException gives
            // ConnectionReset.
            for (Exception e = exception; e != null; e = e.InnerException)
            {
                if (e is SocketException)
                    return e as SocketException;
            }
            return new SocketException((int)SocketError.ConnectionReset);
        }
    }
}
