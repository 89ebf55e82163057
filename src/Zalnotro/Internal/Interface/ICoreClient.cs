/*
 * Platform-neutral core ad SDK calls: initialize with media credentials and a callback tag, attach
 * a user id, and query a unit's status through an asynchronous callback.
 */
using System;
using Zalnotro.Model;

namespace Zalnotro.Internal.Interface
{
	internal interface ICoreClient
	{
		void Initialize(string mdeidaId, string mediaSecret, string callbackTag);

		void SetUserId(string userId);

		void GetUnitStatus(string unitId, Action<ZalnotroError, UnitStatus> callback);
	}
}
