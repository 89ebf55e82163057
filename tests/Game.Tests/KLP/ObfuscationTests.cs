using ELTATEC;
using Xunit;
using P = bridetia.klp.protocol;

namespace Game.Tests.KLP
{
	public class ObfuscationTests
	{
		[Theory]
		[InlineData(0)]
		[InlineData(3)]
		[InlineData(13)]
		public void Obfuscated_datagram_deobfuscates_to_the_same_bytes(int key)
		{
			var login = new ELTATEC.ReqLogin { Key = 1, SSN = ELTATEC.SSN.Selledor2, MemberInfo = "ver2|{\"udid\":\"x\"}" };
			byte[] wire = Datagram.Serialize(MessageSerializer.Serialize(login));
			byte[] sent = (byte[])wire.Clone();
			// Both calls take the byte count after the offset, so the first four bytes lie outside
			// the range they change.
			int header = 4;

			Obfuscation.Obfuscate(sent, sent.Length - header, header, key);
			Assert.Equal(wire[..header], sent[..header]);
			// This also holds for key 0, so even that key must change the body.
			Assert.NotEqual(wire[header..], sent[header..]);

			Obfuscation.Deobfuscate(sent, sent.Length - header, header, key);
			Assert.Equal(wire, sent);
		}

		[Fact]
		public void Only_keep_alive_and_object_forwards_are_sent_plain()
		{
			Datagram ping = MessageSerializer.Serialize(new ELTATEC.Ping { Key = 1, TimeStamp = 2 });
			Datagram pong = MessageSerializer.Serialize(new ELTATEC.Pong { Key = 1, TimeStamp = 2 });
			Datagram forward = MessageSerializer.Serialize(new ELTATEC.ForwardToObject { Destination = new ObjectId(ObjectType.User, 1), Message = "m" });
			Datagram room = MessageSerializer.Serialize(new ELTATEC.ForwardToRoomContents { ContentsMessage = "m" });

			Assert.True(Obfuscation.IsExceptedObfuscation(ping.Category, ping.Type));
			Assert.True(Obfuscation.IsExceptedObfuscation(forward.Category, forward.Type));
			// The gateway's pong is plain; the client's pong is not.
			Assert.True(Obfuscation.IsExceptedObfuscation((short)P.MessageCategory.kUserGatewayToClient, (short)P.user_gateway_to_client.MessageType.kPong));
			Assert.False(Obfuscation.IsExceptedObfuscation(pong.Category, pong.Type));
			Assert.False(Obfuscation.IsExceptedObfuscation(room.Category, room.Type));
		}
	}
}
