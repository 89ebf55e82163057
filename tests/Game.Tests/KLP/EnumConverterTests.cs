/*
 * Checks that EnumConverter maps between library and protocol enums by member name in both
 * directions, and throws when the target enum lacks the name.
 */
using ELTATEC;
using Xunit;
using P = bridetia.klp.protocol;

namespace Game.Tests.KLP
{
	public class EnumConverterTests
	{
		[Fact]
		public void Library_and_protocol_enums_convert_by_name_not_number()
		{
			// The two enums number these members differently; only the names line up.
			Assert.NotEqual((int)ReqMessageType.ReqAddFriends, (int)P.client_to_friends.MessageType.kReqAddFriends);

			// Each pair differs only by the protocol's k prefix, e.g. kReqAddFriends against
			// ReqAddFriends.
			Assert.Equal(P.client_to_friends.MessageType.kReqAddFriends, EnumConverter.GetEnum<P.client_to_friends.MessageType>(ReqMessageType.ReqAddFriends));
			Assert.Equal(UserLocationType.Room, EnumConverter.GetEnum<UserLocationType>(P.UserLocationType.kRoom));
			Assert.Equal(ErrorCode.IncorrectServer, EnumConverter.GetEnum<ErrorCode>(P.error.ErrorCode.kIncorrectServer));
		}

		[Fact]
		public void A_name_the_other_side_lacks_throws()
		{
			Assert.Throws<System.ArgumentException>(() => EnumConverter.GetEnum<P.client_to_user_gateway.MessageType>(PrivateMessageType.ClientLogLevel));
		}
	}
}
