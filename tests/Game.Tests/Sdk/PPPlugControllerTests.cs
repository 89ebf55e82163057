/*
 * Tests PPPlugController calls whose answers arrive on later engine frames through a
 * PPEventHandler's success or failure callback. Auto-login must return a member matching the
 * device account, with a token that validates to the same id. A purchase must fail with code 400,
 * and a split OnEvent2 message must be reassembled before a single dispatch.
 */
using System.Collections.Generic;
using AndroidNative;
using SelleDor.Unity;
using SelleDorNative;
using UnityEngine;
using UnityEngine.Hosting;
using Xunit;

// The platform SDK layer (SelleDor) against its native stand-in, answers arriving by UnitySendMessage on later frames.
[Collection("Engine")]
public class PPPlugControllerTests
{
	/// <summary>
	/// Records whichever callback fires, running frames until one does, with a bound of 10.
	/// </summary>
	static (string ok, string fail) RunCall(System.Action<PPEventHandler> call)
	{
		string ok = null, fail = null;
		call(new PPEventHandler(msg => ok = msg, msg => fail = msg));
		Assert.True(EngineLoop.RunUntil(() => ok != null || fail != null, 10));
		return (ok, fail);
	}

	[Fact]
	public void AutoLoginReachesItsSuccessHandlerWithTheDeviceAccount()
	{
		EngineLoop.Reset();

		var (ok, fail) = RunCall(h => PPPlugController.Instance.AutoLogin(h));

		Assert.Null(fail);
		// The success text is JSON holding value.member.member_id and value.access_token.
		var value = (Dictionary<string, object>)((Dictionary<string, object>)MiniJSON.Json.Deserialize(ok))["value"];
		var member = (Dictionary<string, object>)value["member"];
		Assert.Equal(PPAccount.ForDevice(Activity.DeviceId).MemberId, (long)member["member_id"]);
		Assert.True(PPAccount.IsValid((string)value["access_token"], out long tokenMember));
		Assert.Equal((long)member["member_id"], tokenMember);
	}

	[Fact]
	public void PurchaseReachesItsFailureHandlerUnpaid()
	{
		EngineLoop.Reset();

		var (ok, fail) = RunCall(h => PPPlugController.Instance.Purchase("coin_pack_1", h));

		Assert.Null(ok);
		Assert.Equal(400L, ((Dictionary<string, object>)MiniJSON.Json.Deserialize(fail))["response_code"]);
	}

	[Fact]
	public void SplitMessageIsJoinedInPartOrderAndDispatchedOnce()
	{
		EngineLoop.Reset();
		string ok = null;
		int calls = 0;
		PPPlugController.Instance.Logout(new PPEventHandler(msg => { ok = msg; calls++; }, msg => { }));
		// Lets the logout answer land, then clears the counters so only the split message below is
		// counted.
		EngineLoop.Run(3);
		calls = 0;
		ok = null;

		// With no keyed handler left, "main" messages go to the stored logout handler.
		GameObject selleDor = GameObject.Find("SelleDor");
		// The format is main|onLogout|part|total|chunk, and chunk "b|c" keeps its own pipe. Parts
		// 2 and 3 arrive first, so nothing dispatches until part 1, giving "a"+"b|c"+"d" =
		// "ab|cd".
		selleDor.SendMessage("OnEvent2", "main|onLogout|2|3|b|c");
		selleDor.SendMessage("OnEvent2", "main|onLogout|3|3|d");
		Assert.Null(ok);
		selleDor.SendMessage("OnEvent2", "main|onLogout|1|3|a");

		Assert.Equal("ab|cd", ok);
		Assert.Equal(1, calls);
	}
}
