/*
 * Mutable event record whose meaningful fields depend on EventType. Each Set method fills the
 * relevant field and sets the type. The error setters rethrow the given exception inside a try, so
 * the catch clauses can pick the error code by its runtime type.
 */
using System;
using System.Net.Sockets;

namespace ELTATEC
{
    public class KLPEvent : IKLPEvent
    {
        KLPConnected connected; // valid : klpEventType == Connected 
        KLPEventType type; // valid : any
        KLPError error; // valid : when klpEventType == Error 
        IAnswer message; // valid : when klpEventType == RecvMessage

        public KLPEvent()
        {
        }

        public KLPConnected Connected
        {
            get
            {
                return this.connected;
            }
            set { this.connected = value; }
        }
        public KLPEventType EventType
        {
            get
            {
                return this.type;
            }
            set { this.type = value; }
        }
        public KLPError Error
        {
            get
            {
                return this.error;
            }
            set { this.error = value; }
        }
        public IAnswer Message
        {
            get
            {
                return this.message;
            }
            set { this.message = value; }
        }

        /// <summary>
        /// KLPConnected is filled field by field on an uninitialized local, so it is a struct and
        /// the property stores a copy.
        /// </summary>
        public void SetConnectedEvent(string ip, int port)
        {
            KLPConnected connected;
            connected.host = ip;
            connected.port = port;
            this.Connected = connected;
            this.EventType = KLPEventType.Connected;
        }
        /// <summary>
        /// Only changes the type; Connected, Error and Message keep whatever earlier setters put
        /// there.
        /// </summary>
        public void SetDisconnectEvent()
        {
            this.EventType = KLPEventType.Disconnected;
        }
        public void SetMessage(IAnswer message)
        {
            this.EventType = KLPEventType.RecvMessage;
            this.Message = message;
        }
        /// <summary>
        /// A SocketException contributes its ErrorCode and any other exception gets code 1, so
        /// every exception ends up as an ErrorConnect event.
        /// </summary>
        public void SetErrorConnectEvent(Exception exception)
        {
            try
            {
                throw exception;
            }
            catch (SocketException e)
            {
                this.SetError(KLPEventType.ErrorConnect, e.ErrorCode, e.Message);
            }
            catch (Exception e)
            {
                this.SetError(KLPEventType.ErrorConnect, 1, e.Message);
            }
        }
        /// <summary>
        /// Only SocketException is caught here and in SetErrorSendEvent. Any other exception type
        /// propagates out of the method and leaves the event unchanged.
        /// </summary>
        public void SetErrorReceiveEvent(Exception exception)
        {
            try
            {
                throw exception;
            }
            catch (SocketException e)
            {
                this.SetError(KLPEventType.ErrorRecv, e.ErrorCode, e.Message);
            }
        }
        public void SetErrorSendEvent(Exception exception)
        {
            try
            {
                throw exception;
            }
            catch (SocketException e)
            {
                this.SetError(KLPEventType.ErrorSend, e.ErrorCode, e.Message);
            }
        }
        void SetError(KLPEventType eventType, int errorCode, string errorMsg)
        {
            KLPError error;
            error.code = errorCode;
            error.msg = errorMsg;

            this.Error = error;
            this.EventType = eventType;
        }
    }
}
