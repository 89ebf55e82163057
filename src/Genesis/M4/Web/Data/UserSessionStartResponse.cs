/*
 * Session start reply: session token, balance and currency, game description and current state.
 */
using System;

using Genesis.M4.BusinessLogic.Artifacts;

namespace Genesis.M4.Web.Data
{
	public class UserSessionStartResponse
	{
		public string SessionToken;
		
		public Int64 Balance;
		
		public string Currency;
		
		public SimpleGameArtifact Game;

		public StateContainer CurrentState;
	}
}
