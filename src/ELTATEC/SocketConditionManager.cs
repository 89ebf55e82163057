using System;

namespace ELTATEC
{
    /// <summary>
    /// Connection state of one client: Idle -> Connecting -> Established -> Closing or
    /// ClosingGraceful -> Idle. Also holds the keep-alive clock: a ping goes out when nothing was
    /// received for a third of the keep-alive time, and the link counts as dead when nothing was
    /// received for the whole of it. A pause (SetSleepTime) stops both until WakeUp or until the
    /// pause time is over.
    /// </summary>
    public class SocketConditionManager
    {
        public enum State
        {
            Idle,
            Connecting,
            Established,
            Closing,
            ClosingGraceful,
        }

        /// <summary>
        /// Default keep-alive time, changed by the KeepAliveTimeOut option.
        /// </summary>
        const double DEFAULT_KEEP_ALIVE_SECONDS = 30.0;

        KLPClient client;
        State state = State.Idle;
        object stateLock = new object();

        double keepAliveTimeOutSeconds = DEFAULT_KEEP_ALIVE_SECONDS;
        DateTime lastReceived = DateTime.Now;
        DateTime lastPing = DateTime.Now;
        DateTime sleepUntil = DateTime.MinValue;

        public SocketConditionManager(KLPClient client)
        {
            this.client = client;
        }

        public State CurrentState
        {
            get
            {
                lock (stateLock)
                {
                    return state;
                }
            }
        }

        /// <summary>
        /// Moves to the given state and logs the move.
        /// </summary>
        public void SetState(State newState)
        {
            lock (stateLock)
            {
                if (state == newState)
                    return;
                client.Logger.Debug("Socket state " + state + " -> " + newState);
                state = newState;
                if (newState == State.Established)
                {
                    lastReceived = DateTime.Now;
                    lastPing = DateTime.Now;
                    sleepUntil = DateTime.MinValue;
                }
            }
        }

        public bool IsIdle()
        {
            return CurrentState == State.Idle;
        }

        public bool IsConnecting()
        {
            return CurrentState == State.Connecting;
        }

        public bool IsEstablished()
        {
            return CurrentState == State.Established;
        }

        public bool IsClosing()
        {
            return CurrentState == State.Closing;
        }

        public bool IsClosingGraceful()
        {
            return CurrentState == State.ClosingGraceful;
        }

        public void SetKeepAliveTimeOutSeconds(double seconds)
        {
            lock (stateLock)
            {
                keepAliveTimeOutSeconds = seconds;
            }
        }

        public double KeepAliveTimeOutSeconds
        {
            get
            {
                lock (stateLock)
                {
                    return keepAliveTimeOutSeconds;
                }
            }
        }

        /// <summary>
        /// Keep-alive stops for the given seconds (the time the gateway keeps the paused session).
        /// </summary>
        public void SetSleepTime(double seconds)
        {
            lock (stateLock)
            {
                sleepUntil = DateTime.Now.AddSeconds(seconds);
            }
        }

        /// <summary>
        /// Ends a pause; the keep-alive clock restarts from now.
        /// </summary>
        public void WakeUp()
        {
            lock (stateLock)
            {
                sleepUntil = DateTime.MinValue;
                lastReceived = DateTime.Now;
                lastPing = DateTime.Now;
            }
        }

        public bool IsSleeping()
        {
            lock (stateLock)
            {
                return DateTime.Now < sleepUntil;
            }
        }

        /// <summary>
        /// Any received datagram proves the link alive.
        /// </summary>
        public void Received()
        {
            lock (stateLock)
            {
                lastReceived = DateTime.Now;
            }
        }

        /// <summary>
        /// True when a ping is due; the ping clock restarts when it answers true.
        /// </summary>
        public bool IsPingTime()
        {
            lock (stateLock)
            {
                if (state != State.Established || DateTime.Now < sleepUntil)
                    return false;
                DateTime now = DateTime.Now;
                double interval = keepAliveTimeOutSeconds / 3.0;
                if ((now - lastReceived).TotalSeconds < interval || (now - lastPing).TotalSeconds < interval)
                    return false;
                lastPing = now;
                return true;
            }
        }

        /// <summary>
        /// True when nothing came for the whole keep-alive time outside a pause.
        /// </summary>
        public bool IsKeepAliveExpired()
        {
            lock (stateLock)
            {
                if (state != State.Established || DateTime.Now < sleepUntil)
                    return false;
                // A pause that ended without WakeUp counts from its end.
                DateTime from = lastReceived > sleepUntil ? lastReceived : sleepUntil;
                return (DateTime.Now - from).TotalSeconds > keepAliveTimeOutSeconds;
            }
        }
    }
}
