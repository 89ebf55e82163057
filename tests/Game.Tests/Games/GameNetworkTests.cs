/*
 * Checks that GameModule.OnRcvGameData decodes a ForwardFromRoomContents whose contents are a
 * group id, a tag, then a Thrift body. A billing notice for the player's own GSN sets the wallet
 * balance and first game money, one for another GSN changes nothing, and a body-less force exit
 * raises a message popup whose OK starts the lobby return. Each test resets the engine loop, loads
 * MACHINE-A001 and waits for GameNetwork.AreYouReady before feeding a frame.
 */
using System.IO;
using EVDALIX;
using EVDALIX.DataPool;
using EVDALIX.ELTATEC;
using EVDALIX.ELTATEC.Room;
using EVDALIX.Games;
using Player;
using UnityEngine;
using UnityEngine.Hosting;
using Xunit;
using A0 = EVDALIX.Games.A0;

namespace Game.Tests.Games
{
	/// <summary>GameNetwork's framing (group, tag, Thrift body) as the game module reads it back.</summary>
	[Collection("Engine")]
	public class GameNetworkTests
	{
		/// <summary>
		/// Writes the two header values as BytesConversion.GetNetworkBytes gives them, group first,
		/// then appends what the body's Store writes.
		/// </summary>
		static byte[] Frame(GameAdlGroupID group, uint tag, Thrift.Protocol.TBase body)
		{
			using (MemoryStream stream = new MemoryStream())
			{
				byte[] g = ELTATEC.BytesConversion.GetNetworkBytes((int)group);
				byte[] t = ELTATEC.BytesConversion.GetNetworkBytes((int)tag);
				stream.Write(g, 0, g.Length);
				stream.Write(t, 0, t.Length);
				// A null body leaves only the header, which is how the force exit below is sent.
				if (body != null) body.Store(stream);
				return stream.ToArray();
			}
		}

		[Fact]
		public void A_framed_room_message_is_read_back_by_the_game_module()
		{
			EngineLoop.Reset();
			Game.Tests.Shell.StartupTests.UseGame();
			Singleton<MyInfo>.Instance.Balance = 1000;
			// Instead of loading a scene asset, each scene name becomes a new GameObject carrying
			// the start class PlayerHost finds for that name.
			EngineLoop.SceneLoader = name => new GameObject(name).AddComponent(PlayerHost.FindStartClass(name));
			EngineLoop.LoadScene("MACHINE-A001");
			Assert.True(EngineLoop.RunUntil(() => GameNetwork.AreYouReady, 30));

			Msg_ChangeMoneyNtfFromBilling billing = new Msg_ChangeMoneyNtfFromBilling { GSN = GameDefine.MyGSN, Money = 777000, FGameMoney = 5 };
			ELTATEC.ForwardFromRoomContents forward = new ELTATEC.ForwardFromRoomContents();
			forward.ContentsMessage = Frame(GameAdlGroupID.GAGID_Room, (uint)RoomADL.TAGID._ChangeMoneyNtfFromBilling, billing);
			SingletonNetwork<GameModule>.Instance.OnRcvGameData(forward);

			Assert.Equal(777000, Singleton<MyInfo>.Instance.Balance);
			Assert.Equal(5, GameDefine.FirstGameMoney);

			// Another player's billing is not ours: nothing changes.
			billing.GSN = GameDefine.MyGSN + 1;
			billing.Money = 1;
			forward.ContentsMessage = Frame(GameAdlGroupID.GAGID_Room, (uint)RoomADL.TAGID._ChangeMoneyNtfFromBilling, billing);
			SingletonNetwork<GameModule>.Instance.OnRcvGameData(forward);
			Assert.Equal(777000, Singleton<MyInfo>.Instance.Balance);

			// A copy made through the frame's codec keeps every field set.
			Msg_ExitStandUp exit = new Msg_ExitStandUp { Reason = (int)EXIT_TYPE.RESERVE_EXIT, RoomID = new RoomID { SSN = 1, Category = 1, Index = 7 } };
			// Besides matching text, the roomID isset flag is checked, since Thrift writes a
			// struct field only when that flag is set.
			Msg_ExitStandUp copy = exit.Clone();
			Assert.Equal(exit.ToString(), copy.ToString());
			Assert.True(copy.__isset.roomID);
		}

		[Fact]
		public void A_force_exit_once_confirmed_returns_to_the_lobby()
		{
			EngineLoop.Reset();
			Game.Tests.Shell.StartupTests.UseGame();
			EngineLoop.SceneLoader = name => new GameObject(name).AddComponent(PlayerHost.FindStartClass(name));
			EngineLoop.LoadScene("MACHINE-A001");
			Assert.True(EngineLoop.RunUntil(() => GameNetwork.AreYouReady, 30));

			ELTATEC.ForwardFromRoomContents forward = new ELTATEC.ForwardFromRoomContents();
			forward.ContentsMessage = Frame(GameAdlGroupID.GAGID_Room, (uint)RoomADL.TAGID._ForceExit, null);
			SingletonNetwork<GameModule>.Instance.OnRcvGameData(forward);
			// Confirming the popup is what starts the return; the visible loading popup is the
			// sign it began.
			GameObject.Find("POPUP.Message").SendMessage("OnClickOK");

			Assert.True(EVDALIX.Popup.PopupLoading.IsVisible, "the lobby return did not start");
		}
	}
}
