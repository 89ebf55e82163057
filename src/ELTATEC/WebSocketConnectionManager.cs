/*
 * Carries KLP datagrams over a ClientWebSocket. Open connects to the full url (host and port are
 * not used) within the timeout and returns the socket as the link object. Read and Write delegate
 * to KLPFraming's message methods, and CloseLink attempts a normal close before disposing.
 */
using System;
using System.Net.WebSockets;
using System.Threading;

namespace ELTATEC
{
    /// <summary>
    /// KLP over a WebSocket ("ws://host:port/path"): one binary message carries one datagram, in
    /// KLPFraming's wire form without the length.
    /// </summary>
    public class WebSocketConnectionManager : ConnectionManager
    {
        public WebSocketConnectionManager(SocketConditionManager socketConditionManager, KLPClient client)
            : base(socketConditionManager, client)
        {
        }

        public static string Scheme()
        {
            return "ws";
        }

        public override string CurrentScheme()
        {
            return Scheme();
        }

        protected override object Open(string url, string host, int port, int timeOutMilliSeconds)
        {
            ClientWebSocket webSocket = new ClientWebSocket();
            try
            {
                // The token cancels the connect after timeOutMilliSeconds. The source is disposed
                // as soon as ConnectAsync finishes.
                using (CancellationTokenSource timeOut = new CancellationTokenSource(timeOutMilliSeconds))
                {
                    // GetAwaiter().GetResult() blocks and rethrows the original exception rather
                    // than an AggregateException, so no unwrapping is needed here.
                    webSocket.ConnectAsync(new Uri(url), timeOut.Token).GetAwaiter().GetResult();
                }
            }
            catch (Exception)
            {
                webSocket.Dispose();
                throw;
            }
            return webSocket;
        }

        protected override void Write(object link, byte[] bytes)
        {
            KLPFraming.WriteMessage(link as ClientWebSocket, bytes);
        }

        protected override byte[] Read(object link)
        {
            return KLPFraming.ReadMessage(link as ClientWebSocket);
        }

        protected override void CloseLink(object link)
        {
            ClientWebSocket webSocket = link as ClientWebSocket;
            try
            {
                // CloseOutputAsync sends the close frame without waiting for the peer's reply.
                // Wait(500) caps the blocking at half a second, and any failure is ignored so
                // Dispose still runs.
                if (webSocket.State == WebSocketState.Open)
                    webSocket.CloseOutputAsync(WebSocketCloseStatus.NormalClosure, "", CancellationToken.None).Wait(500);
            }
            catch (Exception)
            {
            }
            webSocket.Dispose();
        }
    }
}
