/*
 * Carries KLP datagrams over a TCP stream. Open connects a TcpClient within the timeout and
 * returns it as an untyped link object. The base class hands that object back to Write, Read and
 * CloseLink, which cast it and frame each datagram with KLPFraming on the client's network stream.
 */
using System;
using System.Net.Sockets;

namespace ELTATEC
{
    /// <summary>
    /// KLP over a TCP stream ("tcp://host:port"): each datagram is framed by KLPFraming.
    /// </summary>
    public class TcpSocketConnectionManager : ConnectionManager
    {
        public TcpSocketConnectionManager(SocketConditionManager socketConditionManager, KLPClient client)
            : base(socketConditionManager, client)
        {
        }

        public static string Scheme()
        {
            return "tcp";
        }

        public override string CurrentScheme()
        {
            return Scheme();
        }

        protected override object Open(string url, string host, int port, int timeOutMilliSeconds)
        {
            TcpClient tcpClient = new TcpClient();
            // Disables Nagle batching, so small frames go out at once.
            tcpClient.NoDelay = true;
            try
            {
                // Wait returns false when the timeout passes first. The resulting SocketException
                // is caught below, so the client is disposed before the exception propagates.
                if (!tcpClient.ConnectAsync(host, port).Wait(timeOutMilliSeconds))
                    throw new SocketException((int)SocketError.TimedOut);
            }
            catch (AggregateException e)
            {
                tcpClient.Dispose();
                // Wait wraps connect failures in an AggregateException; rethrowing the inner one
                // lets callers see the underlying SocketException.
                throw e.InnerException;
            }
            catch (Exception)
            {
                tcpClient.Dispose();
                throw;
            }
            return tcpClient;
        }

        protected override void Write(object link, byte[] bytes)
        {
            KLPFraming.WriteFrame((link as TcpClient).GetStream(), bytes);
        }

        protected override byte[] Read(object link)
        {
            return KLPFraming.ReadFrame((link as TcpClient).GetStream());
        }

        protected override void CloseLink(object link)
        {
            TcpClient tcpClient = link as TcpClient;
            try
            {
                // Shutdown can throw on a socket that is already broken. Ignoring that error lets
                // Dispose always run.
                tcpClient.Client.Shutdown(SocketShutdown.Both);
            }
            catch (Exception)
            {
            }
            tcpClient.Dispose();
        }
    }
}
