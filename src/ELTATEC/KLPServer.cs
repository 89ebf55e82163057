/*
 * Holds server kind numbers 1 to 3 and a start value of 100 as static fields that any code can
 * reassign.
 */
using Thrift.Protocol;
using Thrift.Transport;

namespace ELTATEC
{
    public class KLPServer
    {
        public static int LobbyServer = 1;
        public static int RoomServer = 2;
        public static int WebGatewayServer = 3;

        public static int UserDefinedBegin = 100;
    }
}
