namespace ELTATEC
{
    public static class Obfuscation
    {
        /// <summary>
        /// Works on buffer[offset .. offset+size). Example with key 1: 0x0F inverts to 0xF0, then
        /// rotates to 0x78. If the range runs past the end, it returns with nothing changed.
        /// </summary>
        public static void Obfuscate(byte[] buffer, int size, int offset, int key)
        {
            if ((size + offset) > buffer.Length)
                return;

            for (int i = 0; i < size; i++)
            {
                var idx = i + offset;
                buffer[idx] = (byte)(~(buffer[idx] & 0xff));
                buffer[idx] = rotateBits(buffer[idx], key);
            }
        }

        public static void Deobfuscate(byte[] buffer, int size, int offset, int key)
        {
            if ((size + offset) > buffer.Length)
                return;

            var k = key % 8;

            for (int i = 0; i < size; i++)
            {
                var idx = i + offset;
                buffer[idx] = (byte)(~(buffer[idx] & 0xff));
                buffer[idx] = (byte)rotateBits((byte)buffer[idx], 8 - k);
            }
        }

        /// <summary>
        /// True only when category and type match one of these pairs together, so a matching type
        /// under another category gives false.
        /// </summary>
        public static bool IsExceptedObfuscation(short category, short type)
        {
            var ka_check = category == (short)bridetia.klp.protocol.MessageCategory.kClientToUserGateway && type == (short)bridetia.klp.protocol.client_to_user_gateway.MessageType.kPing;
            var kp_check = category == (short)bridetia.klp.protocol.MessageCategory.kUserGatewayToClient && type == (short)bridetia.klp.protocol.user_gateway_to_client.MessageType.kPong;
            var stream_check = category == (short)bridetia.klp.protocol.MessageCategory.kContentsToContents && type == (short)bridetia.klp.protocol.contents_to_contents.MessageType.kForwardToObject;

            return
                ka_check ||
                kp_check ||
                stream_check;
        }

        /// <summary>
        /// Right rotation: the low n bits, shifted up by 8 - n, wrap to the top, and the byte cast
        /// drops everything above bit 7. An n of 0 or 8 returns b unchanged.
        /// </summary>
        public static byte rotateBits(byte b, int n)
        {
            n = n % 8;

            var left = (int)b >> n;
            var right = (int)b << (8 - n);

            return (byte)(left | right);
        }
    }
}
